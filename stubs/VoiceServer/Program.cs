// Stand-in for the vendor's HTTP voice service, which can't be had here. It serves only the
// methods the program's jobs call and computes each reply from the request. Speech and mixing
// are beyond any served package, so a tone of 0.2 s per character stands in for the voice.
// Every audio file it hands out is a WAV it made: 16 kHz, mono, 16-bit.
using Newtonsoft.Json.Linq;
using NLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace VoiceServer
{
    public static class Program
    {
        const int Rate = 16000;
        static readonly string folder = Path.Combine(Path.GetTempPath(), "VoiceServer");
        static string baseUrl;
        static JObject catalog;
        // taskId → frame number → file name of the frame's tone
        static readonly Dictionary<string, SortedDictionary<int, string>> tasks = new Dictionary<string, SortedDictionary<int, string>>();
        // userid → saved works, oldest first
        static readonly Dictionary<string, List<JObject>> works = new Dictionary<string, List<JObject>>();
        // The program's panels ask for the same lists at once, so a tone is made by one request at a time.
        static readonly object toneLock = new object();

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            baseUrl = prefix.TrimEnd('/');
            Directory.CreateDirectory(Path.Combine(folder, "files"));
            catalog = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("VoiceServer (stand-in) listening on " + prefix + ", files in " + folder);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Task.Run(() => Handle(context));
            }
        }

        static void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                string method = context.Request.HttpMethod;
                string path = context.Request.Url.AbsolutePath;
                if (method == "POST")
                {
                    JObject body = JObject.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
                    JObject reply = Dispatch(body["method"]?.ToString(), body["userid"]?.ToString() ?? "", body["params"] as JObject ?? new JObject());
                    Send(response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply.ToString()));
                }
                else if (method == "PUT" && path.StartsWith("/oss/"))
                {
                    string file = LocalPath(path);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    using (var stream = File.Create(file))
                    {
                        context.Request.InputStream.CopyTo(stream);
                    }
                    Send(response, 200, "text/plain", new byte[0]);
                }
                else if (method == "GET" && LocalPath(path) is string file && File.Exists(file))
                {
                    Send(response, 200, ContentType(file), File.ReadAllBytes(file));
                }
                else
                {
                    Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                }
            }
            catch (Exception ex)
            {
                Send(response, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
            }
        }

        static void Send(HttpListenerResponse response, int status, string contentType, byte[] data)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": return "audio/wav";
                case ".mp3": return "audio/mpeg";
                case ".lrc": return "text/plain; charset=utf-8";
                default: return "application/octet-stream";
            }
        }

        // Maps /files/{name} and /oss/{bucket}/{key…} to the folder; other paths give null.
        static string LocalPath(string path)
        {
            path = Uri.UnescapeDataString(path);
            if (!(path.StartsWith("/files/") || path.StartsWith("/oss/")))
            {
                return null;
            }
            return Path.Combine(folder, path.TrimStart('/'));
        }

        // A URL this server handed out or stored, as a local file; null for any other URL.
        static string ServedFile(string url)
        {
            if (url == null || !url.StartsWith(baseUrl + "/"))
            {
                return null;
            }
            string file = LocalPath(new Uri(url).AbsolutePath);
            return file != null && File.Exists(file) ? file : null;
        }

        static JObject Dispatch(string method, string userid, JObject p)
        {
            switch (method)
            {
                case "GetAnchorDetailV2":
                    {
                        var anchors = (JArray)catalog["anchors"].DeepClone();
                        foreach (JObject a in anchors)
                        {
                            a["anchor"]["url"] = ToneUrl(a["anchor"]["desc"].ToString());
                            foreach (JObject s in a["sample"])
                            {
                                s["url"] = ToneUrl(s["desc"].ToString());
                            }
                        }
                        return new JObject { { "anchors", anchors } };
                    }
                case "GetTextSamples":
                    return new JObject { { "items", catalog["templates"] } };
                case "QueryOnlineMusicList":
                    {
                        var groups = new JArray();
                        foreach (JArray group in catalog["music"])
                        {
                            var items = new JArray();
                            foreach (JObject track in group)
                            {
                                // The music is the track name's tone repeated to 10 seconds.
                                string name = track["name"].ToString();
                                items.Add(new JObject { { "id", track["id"] }, { "name", name }, { "url", ToneUrl(string.Concat(Enumerable.Repeat(name, 50 / name.Length + 1)).Substring(0, 50)) } });
                            }
                            groups.Add(new JObject { { "item", items } });
                        }
                        return new JObject { { "items", groups } };
                    }
                case "splitText":
                    {
                        List<string> frames = SplitFrames(p["text"].ToString(), 300);
                        return new JObject { { "totalFrames", frames.Count }, { "serverUri", new JArray(frames) }, { "taskId", Guid.NewGuid().ToString("N") } };
                    }
                case "synthV2":
                    {
                        string name = ToneFile(p["text"].ToString());
                        string taskId = p["taskId"]?.ToString() ?? "";
                        if (taskId != "")
                        {
                            lock (tasks)
                            {
                                if (!tasks.ContainsKey(taskId))
                                {
                                    tasks[taskId] = new SortedDictionary<int, string>();
                                }
                                tasks[taskId][(int)p["currentFrame"]] = name;
                            }
                        }
                        return new JObject { { "code", "200" }, { "ossMp3Url", FileUrl(name) } };
                    }
                case "connectAudio":
                    {
                        string taskId = p["taskId"].ToString();
                        List<short> joined = new List<short>();
                        lock (tasks)
                        {
                            if (!tasks.ContainsKey(taskId) || tasks[taskId].Count != (int)p["totalFrame"])
                            {
                                return new JObject { { "code", "500" }, { "message", "task " + taskId + " has not synthesized every frame" } };
                            }
                            foreach (string name in tasks[taskId].Values)
                            {
                                joined.AddRange(ReadWav(Path.Combine(folder, "files", name)));
                            }
                        }
                        return new JObject { { "intactOssUrl", FileUrl(SaveWav(joined.ToArray())) } };
                    }
                case "addMusic":
                    {
                        string text = ServedFile(p["textUrl"]?.ToString());
                        string music = ServedFile(p["musicUrl"]?.ToString());
                        if (text == null || music == null)
                        {
                            return new JObject { { "code", "500" }, { "message", "the voice or the music is not served here" } };
                        }
                        short[] voice = ReadWav(text);
                        short[] bgm = music.EndsWith(".wav") ? ReadWav(music) : ReadMp3(music);
                        double textRatio = Ratio(p["advance"]?["textVolumeRatio"]);
                        double musicRatio = Ratio(p["advance"]?["musicVolumeRatio"]);
                        // The music repeats or is cut to the voice's length.
                        short[] mix = new short[voice.Length];
                        for (int i = 0; i < mix.Length; i++)
                        {
                            double v = voice[i] * textRatio + (bgm.Length > 0 ? bgm[i % bgm.Length] * musicRatio : 0);
                            mix[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, v));
                        }
                        return new JObject { { "code", "200" }, { "mixUrl", FileUrl(SaveWav(mix)) } };
                    }
                case "createLrc":
                    {
                        string audio = ServedFile(p["audioUrl"]?.ToString());
                        if (audio == null)
                        {
                            return new JObject { { "code", "500" }, { "message", "the audio is not served here" } };
                        }
                        double seconds = ReadWav(audio).Length / (double)Rate;
                        List<string> lines = Sentences(p["text"].ToString());
                        var lrc = new StringBuilder();
                        for (int i = 0; i < lines.Count; i++)
                        {
                            TimeSpan at = TimeSpan.FromSeconds(seconds * i / lines.Count);
                            lrc.AppendFormat("[{0:00}:{1:00}.{2:00}]{3}\n", (int)at.TotalMinutes, at.Seconds, at.Milliseconds / 10, lines[i]);
                        }
                        string name = Guid.NewGuid().ToString("N") + ".lrc";
                        File.WriteAllText(Path.Combine(folder, "files", name), lrc.ToString(), Encoding.UTF8);
                        return new JObject { { "lrcUrl", FileUrl(name) } };
                    }
                case "uploadFileToOss":
                    // The server is its own storage, so the files keep their addresses.
                    return new JObject { { "ossUrl", p["files"] } };
                case "saveWork":
                    lock (works)
                    {
                        if (!works.ContainsKey(userid))
                        {
                            works[userid] = new List<JObject>();
                        }
                        works[userid].Add(p);
                    }
                    return new JObject { { "code", "200" }, { "message", "ok" } };
                case "queryShareByUser":
                    lock (works)
                    {
                        var items = works.ContainsKey(userid) ? Enumerable.Reverse(works[userid]) : Enumerable.Empty<JObject>();
                        return new JObject { { "code", "200" }, { "items", new JArray(items) } };
                    }
                default:
                    return new JObject { { "code", "404" }, { "message", method + " is not served by the stand-in" } };
            }
        }

        // A volume ratio given as a percentage from 0 to 100.
        static double Ratio(JToken value)
        {
            double percent = value == null ? 100 : Convert.ToDouble(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
            return Math.Max(0, Math.Min(100, percent)) / 100;
        }

        // Sentences end after 。！？!? (and at line breaks); the marks stay with their sentence.
        static List<string> Sentences(string text)
        {
            return Regex.Split(text, @"(?<=[。！？!?])|[\r\n]+").Where(s => s.Trim() != "").ToList();
        }

        // Packs whole sentences into frames of at most max characters; a longer sentence is cut.
        static List<string> SplitFrames(string text, int max)
        {
            var frames = new List<string>();
            string frame = "";
            foreach (string sentence in Sentences(text))
            {
                for (int i = 0; i < sentence.Length; i += max)
                {
                    string piece = sentence.Substring(i, Math.Min(max, sentence.Length - i));
                    if (frame.Length + piece.Length > max)
                    {
                        frames.Add(frame);
                        frame = "";
                    }
                    frame += piece;
                }
            }
            if (frame != "" || frames.Count == 0)
            {
                frames.Add(frame);
            }
            return frames;
        }

        static string FileUrl(string name) => baseUrl + "/files/" + name;

        static string ToneUrl(string text) => FileUrl(ToneFile(text));

        // The tone for a text: 0.2 s a character, each character its own pitch. Made once per text.
        static string ToneFile(string text)
        {
            string name = "tone-" + Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant() + ".wav";
            lock (toneLock)
            {
                return File.Exists(Path.Combine(folder, "files", name)) ? name : SaveWav(Tone(text), name);
            }
        }

        static short[] Tone(string text)
        {
            int per = Rate / 5;
            short[] samples = new short[text.Length * per];
            for (int c = 0; c < text.Length; c++)
            {
                double hz = 200 + text[c] % 16 * 25;
                for (int i = 0; i < per; i++)
                {
                    // 10 ms fade in and out so the characters do not click.
                    double fade = Math.Min(1, Math.Min(i, per - 1 - i) / (Rate / 100.0));
                    samples[c * per + i] = (short)(8000 * fade * Math.Sin(2 * Math.PI * hz * i / Rate));
                }
            }
            return samples;
        }

        static string SaveWav(short[] samples, string name = null)
        {
            name = name ?? Guid.NewGuid().ToString("N") + ".wav";
            string file = Path.Combine(folder, "files", name);
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + samples.Length * 2);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(Rate);
                writer.Write(Rate * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples.Length * 2);
                foreach (short s in samples)
                {
                    writer.Write(s);
                }
            }
            return name;
        }

        // Reads a WAV this server wrote: the samples after its 44-byte header.
        static short[] ReadWav(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            short[] samples = new short[(data.Length - 44) / 2];
            Buffer.BlockCopy(data, 44, samples, 0, samples.Length * 2);
            return samples;
        }

        // Decodes an uploaded mp3 with NLayer to 16 kHz mono.
        static short[] ReadMp3(string file)
        {
            using (var mpeg = new MpegFile(file))
            {
                var decoded = new List<float>();
                float[] buffer = new float[8192];
                int read;
                while ((read = mpeg.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    decoded.AddRange(buffer.Take(read));
                }
                int channels = mpeg.Channels;
                int frames = decoded.Count / channels;
                short[] samples = new short[(int)((long)frames * Rate / mpeg.SampleRate)];
                for (int i = 0; i < samples.Length; i++)
                {
                    int frame = (int)((long)i * mpeg.SampleRate / Rate);
                    float sum = 0;
                    for (int ch = 0; ch < channels; ch++)
                    {
                        sum += decoded[frame * channels + ch];
                    }
                    samples[i] = (short)(Math.Max(-1, Math.Min(1, sum / channels)) * short.MaxValue);
                }
                return samples;
            }
        }
    }
}
