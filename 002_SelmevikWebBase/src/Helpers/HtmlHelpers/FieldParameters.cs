namespace Selmevik.Web.Base.Helpers.HtmlHelpers
{
    /// <summary>
    /// The content (the input control's HTML) of a form row field and its wrapper element.
    /// </summary>
    public class FieldParameters
    {
        public FieldParameters()
        {
            this.Wrapper = new WrapperParameters();
        }

        public string FieldContent { get; set; }

        public WrapperParameters Wrapper { get; private set; }
    }
}
