/*
 * Wraps each server operation as a static async method that builds a request URL and passes it to
 * a helper on Request, together with an action name and a JSON parameter object. Each method
 * returns the resulting JObject unchanged. The methods use four URL bases. BaseUrl_mainData with
 * the /wintts/tts/api path serves synthesis and media processing, and BaseUrl_data with api.php
 * serves catalog, account and payment queries. Share_mainData serves user works, and
 * BaseUrl_advertisement stands alone. Most URLs end with the same query tail: a fixed c code, a
 * version, Common.APP.TimeStamp, the fixed a value and Common.APP.MachineId. No state is kept
 * here, and those global values are read again each time a URL is built.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Management;
using System.Net.Http;
using System.Threading.Tasks;

namespace 语音合成助手.Api
{
    /// <summary>
    /// The class has no fields, so calls are independent of one another. Nothing here catches
    /// exceptions, so any exception raised by a Request helper reaches the awaiting caller.
    /// </summary>
    public class RequestApi
    {
        /// <summary>
        /// 合成文本或音频文件生成音频文件
        /// </summary>
        public async static Task<JObject> Synth(JObject param)
        {
            // The synthesis family uses the literal version 2.2 rather than Common.APP.Version, so
            // changing the app version leaves these URLs as they are. The action name synthV2 is a
            // separate argument from the c code.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1014&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "synthV2", param);
        }

        /// <summary>
        /// 获取文本或者音频本地解析
        /// </summary>
        public async static Task<JObject> SynthUrlApi(JObject param)
        {
            // Differs from Synth only in its c code and in the action name addMusic passed to
            // requestSynth.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1002&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "addMusic", param);
        }

        /// <summary>
        /// 解析长文本
        /// </summary>
        public async static Task<JObject> SplitText(JObject param)
        {
            // The param object is forwarded without any check, so a null or incomplete object
            // reaches requestSynth exactly as given.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1012&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "splitText", param);
        }

        /// <summary>
        /// 生成歌词文件
        /// </summary>
        public async static Task<JObject> GetLrc(JObject param)
        {
            // Same mainData pattern, with its own c code and the createLrc action.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1013&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "createLrc", param);
        }

        /// <summary>
        /// 拼接音频文件
        /// </summary>
        public async static Task<JObject> ConnectAudio(JObject param)
        {
            // Same mainData pattern, with its own c code and the connectAudio action.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1017&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "connectAudio", param);
        }

        /// <summary>
        /// 生成视频文件
        /// </summary>
        public async static Task<JObject> GenerateMp4(JObject param)
        {
            // Same mainData pattern, with its own c code and the generateMp4 action.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1004&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "generateMp4", param);
        }

        /// <summary>
        /// 获取分类
        /// </summary>
        public async static Task<JObject> getAnchorType(JObject param)
        {
            // The data-service family goes through Request.request and inserts Common.APP.Version,
            // so its v value follows the running app instead of a literal.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1102&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GetAnchorTypeV2", param);
        }
        /// <summary>
        /// 获取配音员派系
        /// </summary>
        public async static Task<JObject> getAnchorDatas(JObject param = null)
        {
            // param defaults to null, so callers may omit it, and the null is forwarded to
            // Request.request unchanged.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1101&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GetAnchorDetailV2", param);
        }

        /// <summary>
        /// 获取背景音乐列表
        /// </summary>
        public async static Task<JObject> queryOnlineMusicList(JObject param = null)
        {
            // Also accepts an omitted param, which is forwarded as null.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1018&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "QueryOnlineMusicList", param);
        }

        /// <summary>
        /// 获取模板列表
        /// </summary>
        public async static Task<JObject> getTemplateDatas(JObject param = null)
        {
            // Also accepts an omitted param, which is forwarded as null.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1025&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GetTextSamples", param);
        }


        /// <summary>
        /// Sends its request through requestSynth on the mainData path.
        /// </summary>
        public async static Task<JObject> uploadFileToOss(JObject param)
        {
            // This is the one mainData URL built with Common.APP.Version instead of the literal
            // 2.2.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1003&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "uploadFileToOss", param);
        }

        /// <summary>
        /// 获取用户的历史作品
        /// </summary>
        public async static Task<JObject> getUserWorks_new(JObject param)
        {
            // The works family uses Share_mainData without the /wintts path, the literal version
            // 3.2 and Request.requestWorks.
            return await Request.requestWorks(Common.APP.Share_mainData + "/c=1001&v=3.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "queryShareByUser", param);
        }


        /// <summary>
        /// 管理用户的作品
        /// </summary>
        public async static Task<JObject> managerUserWorks(JObject param)
        {
            // This URL stops after the a parameter and carries no d machine id, unlike the history
            // query. The saveWork action receives param as given.
            return await Request.requestWorks(Common.APP.Share_mainData + "/c=2001&v=3.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs", "saveWork", param);
        }

        /// <summary>
        /// 删除作品
        /// </summary>
        public async static Task<JObject> deleteWorks(JObject param)
        {
            // Like managerUserWorks, this URL has no d machine id, and the delWork action receives
            // param as given.
            return await Request.requestWorks(Common.APP.Share_mainData + "/c=2003&v=3.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs", "delWork", param);
        }
        /// <summary>
        /// 获取发票信息
        /// </summary>
        public async static Task<JObject> getBills(JObject param)
        {
            // Data-service call with its own c code and the GetBills action.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1030&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GetBills", param);
        }

        /// <summary>
        /// 发送发票
        /// </summary>
        public async static Task<JObject> SendInvoice(JObject param)
        {
            // Data-service call with the SendInvoice action, and param is passed through
            // unchanged.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1138&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "SendInvoice", param);
        }

        /// <summary>
        /// 发送验证码
        /// </summary>
        public async static Task<JObject> sendAuthCode(JObject param)
        {
            // Data-service call with the SendAuthCode action.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1057&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "SendAuthCode", param);
        }

        /// <summary>
        /// Sends param to the ThirdPartyLogin action on the data service.
        /// </summary>
        public async static Task<JObject> thirdPartyLogin(JObject param)
        {
            // Builds the same query tail as the other data-service calls, with its own c code.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1096&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "ThirdPartyLogin", param);
        }

        /// <summary>
        /// 查看地区价格
        /// </summary>
        public async static Task<JObject> getPaymentInfo(JObject param)
        {
            // Data-service call with the GetPaymentInfo action.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1042&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GetPaymentInfo", param);
        }

        /// <summary>
        /// 获取微信支付的二维码
        /// </summary>
        public async static Task<JObject> getWXPayBarcode(JObject param)
        {
            // Data-service call with the WXPayWin action, and its c code sits next to the Alipay
            // call's.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1157&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "WXPayWin", param);
        }

        /// <summary>
        /// 获取支付宝的支付二维码
        /// </summary>
        public async static Task<JObject> aliPayQRcode(JObject param)
        {
            // Data-service call with the AliPayQRcode action.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1156&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "AliPayQRcode", param);
        }

        /// <summary>
        /// 根据订单号查询订单状态
        /// </summary>
        public async static Task<JObject> queryProductInfo(JObject param)
        {
            // Data-service call with the QueryProductInfo action. Its result is the JObject
            // returned by Request.request.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1041&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "QueryProductInfo", param);
        }

        /// <summary>
        /// 查询文本剩余量
        /// </summary>
        public async static Task<JObject> queryTextPackage(JObject param)
        {
            // Data-service call with the QueryTextPackage action.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1124&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "QueryTextPackage", param);
        }

        /// <summary>
        /// 获取优惠券
        /// </summary>
        public async static Task<JObject> getCouponInfo(JObject param)
        {
            // Data-service call with the CouponInfo action.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1080&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "CouponInfo", param);
        }

        /// <summary>
        /// Sends param to the VideoParse action on the data service.
        /// </summary>
        public async static Task<JObject> VideoParse(JObject param)
        {
            // Builds the same c code and action name as videoParse at the end of the class, so
            // both methods issue the same request.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1108&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "VideoParse", param);
        }

        /// <summary>
        /// Sends param to the GetTextSampleType action on the data service.
        /// </summary>
        public async static Task<JObject> GetTemplateTypes(JObject param)
        {
            // Uses its own c code, next to the one used by getTemplateDatas.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1026&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GetTextSampleType", param);
        }

        /// <summary>
        /// 获取开关
        /// </summary>
        public async static Task<JObject> GrayControl(JObject param)
        {
            // Data-service call with the GrayControlV2 action.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1076&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GrayControlV2", param);
        }

        /// <summary>
        /// The only call that goes through requestAdvertisement.
        /// </summary>
        public async static Task<JObject> Advertisement(JObject param)
        {
            // BaseUrl_advertisement is used as is, with no c code, version, timestamp or machine
            // id appended.
            return await Request.requestAdvertisement(Common.APP.BaseUrl_advertisement, "Advertisement", param);
        }
        
        /// <summary>
        /// Uses requestTimeStamp rather than request, although its URL has the data-service shape.
        /// </summary>
        public async static Task<JObject> GetTimestamp(JObject param)
        {
            // The t parameter still carries the current Common.APP.TimeStamp, which is read while
            // the URL is built and so before the request is sent.
            return await Request.requestTimeStamp(Common.APP.BaseUrl_data + "/api/api.php?c=1114&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "GetTimestamp", param);
        }

        /// <summary>
        /// 微软转录工具接口
        /// </summary>
        public async static Task<JObject> SmallTools(JObject param)
        {
            // MainData call with the literal version 2.2 and the smallTools action.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1005&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "smallTools", param);
        }

		/// <summary>
		/// MD5裂变接口
		/// </summary>
        public async static Task<JObject> Md5modify(JObject param)
        {
            // MainData call with the literal version 2.2 and the md5modify action.
            return await Request.requestSynth(Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1010&v=2.2&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "md5modify", param);
        }

        /// <summary>
        /// 视频提取音频接口
        /// </summary>
        public async static Task<JObject> videoParse(JObject param)
        {
            // Same c code, action name and URL as VideoParse above.
            return await Request.request(Common.APP.BaseUrl_data + "/api/api.php?c=1108&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=winyyhczs&d=" + Common.APP.MachineId, "VideoParse", param);
        }
    }
}
