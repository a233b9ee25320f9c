namespace Selmevik.Web.Base.Helpers.HtmlHelpers
{
    /// <summary>
    /// The text of a form row label (or of a paragraph) and its wrapper element.
    /// </summary>
    public class LabelParameters
    {
        public LabelParameters()
        {
            this.Wrapper = new WrapperParameters();
        }

        public string LabelText { get; set; }

        public WrapperParameters Wrapper { get; private set; }
    }
}
