/*
 * One copy template: a title, and the text that Template sends on when the template is used.
 */
namespace 语音合成助手.Models
{
    /// <summary>
    /// 文案模板
    /// </summary>
    public class TemplateModel
    {
        public string title { get; set; }
        public string text { get; set; }

        public TemplateModel(string title, string text)
        {
            this.title = title;
            this.text = text;
        }
    }
}
