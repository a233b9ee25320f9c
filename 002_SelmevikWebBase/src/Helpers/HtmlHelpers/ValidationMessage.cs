namespace Selmevik.Web.Base.Helpers.HtmlHelpers
{
    /// <summary>
    /// The validation message of a form row and its wrapper element.
    /// </summary>
    public class ValidationMessage
    {
        public ValidationMessage()
        {
            this.Wrapper = new WrapperParameters();
        }

        public string MessageText { get; set; }

        public WrapperParameters Wrapper { get; private set; }
    }
}
