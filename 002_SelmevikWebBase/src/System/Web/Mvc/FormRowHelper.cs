/*
 * Builds form row markup from anonymous objects. Private parsers read each object through
 * RouteValueDictionary into label, field and validation-message settings. The public overloads
 * wrap each part in an optional element and join the strings, label first and field second. In the
 * three-argument form the validation message is appended to the field content before the field
 * wrapper is applied, so it ends up inside that wrapper. A third overload skips parsing and fills
 * a fixed layout.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Selmevik.Web.Base.Helpers.HtmlHelpers;

namespace System.Web.Mvc
{
    public static class FormRowHelper
    {
        public static string FormRow(this HtmlHelper helper, object labelParams, object fieldParams)
        {
            // parse input parameters
            LabelParameters lParams = LabelParamsParser(labelParams);
            FieldParameters fParams = FieldParamsParser(fieldParams);

            #region Label preparation
            // Label wrapper
            // Label text
            string labelString = string.Empty;
            // A missing text key leaves an empty label; with no wrapper element the text is
            // returned bare.
            if (lParams.LabelText != null)
                labelString = lParams.LabelText;
            // Label composing
            if (lParams.Wrapper != null && !String.IsNullOrEmpty(lParams.Wrapper.ElementTag))
            {
                // Runs only when a wrapper element tag is set, so a class or style given without
                // an element is dropped. InnerHtml takes the text unencoded, so label text may
                // hold markup.
                TagBuilder div = new TagBuilder(lParams.Wrapper.ElementTag);
                div.InnerHtml = labelString;

                // class 
                if (lParams.Wrapper.ElementClass != null)
                    div.MergeAttribute("class", lParams.Wrapper.ElementClass);

                // style 
                if (lParams.Wrapper.ElementStyle != null)
                    div.MergeAttribute("style", lParams.Wrapper.ElementStyle);

                labelString = div.ToString(TagRenderMode.Normal);
            }
            #endregion


            #region Field preparation
            // Field wrapper
            // Field content
            string fieldString = string.Empty;
            // Field content is inserted unencoded, like the label text.
            if (fParams.FieldContent != null)
                fieldString = fParams.FieldContent;

            // WrapField
            if (fParams.Wrapper != null && !String.IsNullOrEmpty(fParams.Wrapper.ElementTag))
            {
                TagBuilder div = new TagBuilder(fParams.Wrapper.ElementTag);
                div.InnerHtml = fieldString;

                // class 
                if (fParams.Wrapper.ElementClass != null)
                    div.MergeAttribute("class", fParams.Wrapper.ElementClass);

                // style 
                if (fParams.Wrapper.ElementStyle != null)
                    div.MergeAttribute("style", fParams.Wrapper.ElementStyle);

                // additional parameters
                if (fParams.Wrapper.AdditionalParameters != null && fParams.Wrapper.AdditionalParameters.Count > 0)
                {
                    // Wrapper keys other than element, class and style, collected by
                    // FieldParamsParser, become extra attributes here. MergeAttribute does not
                    // replace an attribute that is already set.
                    foreach (KeyValuePair<string, string> item in fParams.Wrapper.AdditionalParameters)
                    {
                        div.MergeAttribute(item.Key, item.Value);
                    }
                }

                // TagRenderMode.Normal always writes a closing tag, e.g. a wrapper with only
                // element="div" renders <div>content</div>.
                fieldString = div.ToString(TagRenderMode.Normal);
            }
            #endregion


            // render result
            return string.Format("{0}{1}", labelString, fieldString);
        }


        /// <summary>
        /// Label handling matches the two-argument overload. The difference is that the validation
        /// message is appended after the field content, inside the field wrapper, e.g. &lt;div
        /// class="f"&gt;&lt;input/&gt;&lt;span&gt;Required&lt;/span&gt;&lt;/div&gt;.
        /// </summary>
        public static string FormRow(this HtmlHelper helper, object labelParams, object fieldParams, object validationMessageParams)
        {
            // parse input parameters
            LabelParameters lParams = LabelParamsParser(labelParams);
            FieldParameters fParams = FieldParamsParser(fieldParams);
            // ValidationMessageParser always returns a new object, so missing parameters just
            // leave the message empty.
            ValidationMessage vParams = ValidationMessageParser(validationMessageParams);

            #region Label preparation
            // Label wrapper
            // Label text
            string labelString = string.Empty;
            if (lParams.LabelText != null)
                labelString = lParams.LabelText;
            // Label composing
            if (lParams.Wrapper != null && !String.IsNullOrEmpty(lParams.Wrapper.ElementTag))
            {
                TagBuilder div = new TagBuilder(lParams.Wrapper.ElementTag);
                div.InnerHtml = labelString;

                // class 
                if (lParams.Wrapper.ElementClass != null)
                    div.MergeAttribute("class", lParams.Wrapper.ElementClass);

                // style 
                if (lParams.Wrapper.ElementStyle != null)
                    div.MergeAttribute("style", lParams.Wrapper.ElementStyle);

                labelString = div.ToString(TagRenderMode.Normal);
            }
            #endregion


            #region Field preparation
            // Field wrapper
            // Field content
            string fieldString = string.Empty;
            // The field wrapper is not applied yet; it must wait until the validation message has
            // been appended further down.
            if (fParams.FieldContent != null)
                fieldString = fParams.FieldContent;
            #endregion

            #region ValidationMessage preparation
            string validationMessageString = string.Empty;
            // An empty or missing message renders nothing, so no empty wrapper element is emitted
            // for it.
            if (vParams != null && !string.IsNullOrEmpty(vParams.MessageText))
            {
                validationMessageString = vParams.MessageText;

                // WrapField
                if (vParams.Wrapper != null && !String.IsNullOrEmpty(vParams.Wrapper.ElementTag))
                {
                    // The validation wrapper supports only element, class and style, because its
                    // parser ignores any other keys.
                    TagBuilder div = new TagBuilder(vParams.Wrapper.ElementTag);
                    div.InnerHtml = validationMessageString;

                    // class 
                    if (vParams.Wrapper.ElementClass != null)
                        div.MergeAttribute("class", vParams.Wrapper.ElementClass);

                    // style 
                    if (vParams.Wrapper.ElementStyle != null)
                        div.MergeAttribute("style", vParams.Wrapper.ElementStyle);

                    validationMessageString = div.ToString(TagRenderMode.Normal);
                }
            }
            #endregion

            // Joining here places the message inside the field wrapper below; with no message the
            // field string is unchanged.
            fieldString = string.Format("{0}{1}", fieldString, validationMessageString);

            // WrapField
            if (fParams.Wrapper != null && !String.IsNullOrEmpty(fParams.Wrapper.ElementTag))
            {
                // Same field wrapping as the two-argument overload, including the extra
                // attributes.
                TagBuilder div = new TagBuilder(fParams.Wrapper.ElementTag);
                div.InnerHtml = fieldString;

                // class 
                if (fParams.Wrapper.ElementClass != null)
                    div.MergeAttribute("class", fParams.Wrapper.ElementClass);

                // style 
                if (fParams.Wrapper.ElementStyle != null)
                    div.MergeAttribute("style", fParams.Wrapper.ElementStyle);

                // additional parameters
                if (fParams.Wrapper.AdditionalParameters != null && fParams.Wrapper.AdditionalParameters.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in fParams.Wrapper.AdditionalParameters)
                    {
                        div.MergeAttribute(item.Key, item.Value);
                    }
                }

                fieldString = div.ToString(TagRenderMode.Normal);
            }

            // render result
            return string.Format("{0}{1}", labelString, fieldString);
        }


        /// <summary>
        /// Fixed layout with no parsing: the label goes in an h5, the control in a col2row div, and
        /// a clearing br ends the row. Both strings are inserted unencoded.
        /// </summary>
        public static string FormRow(this HtmlHelper helper, string label, string inputControl)
        {
            return string.Format("<div class=\"formrow\"><h5>{0}</h5><div class=\"col2row\">{1}</div><br class=\"clear\" /></div>", label, inputControl);
        }


        #region Helper methods

        /// <summary>
        /// Reads text and a nested wrapper object; other top-level keys and unknown wrapper keys
        /// are ignored. Keys are compared case-sensitively, so Text or Element are ignored as well.
        /// </summary>
        private static LabelParameters LabelParamsParser(object labelParams)
        {
            LabelParameters lParams = new LabelParameters();
            if (labelParams != null)
            {
                // RouteValueDictionary turns the anonymous object's public properties into
                // name/value pairs; a property written @class arrives as class.
                var values = new RouteValueDictionary(labelParams);
                foreach (System.Collections.Generic.KeyValuePair<string, object> param in values)
                {
                    #region label text
                    // A null text value throws on ToString.
                    if ("text" == param.Key) lParams.LabelText = param.Value.ToString();
                    #endregion

                    #region wrapper
                    if ("wrapper" == param.Key)
                    {
                        // The wrapper value is itself read as an anonymous object, e.g. new {
                        // element = "div", style = "width:50%" }.
                        var wrapperValues = new RouteValueDictionary(param.Value);
                        foreach (System.Collections.Generic.KeyValuePair<string, object> wrapperParam in wrapperValues)
                        {
                            switch (wrapperParam.Key)
                            {
                                case "element": lParams.Wrapper.ElementTag = wrapperParam.Value.ToString(); break;
                                case "class": lParams.Wrapper.ElementClass = wrapperParam.Value.ToString(); break;
                                case "style": lParams.Wrapper.ElementStyle = wrapperParam.Value.ToString(); break;
                                default: break;
                            }
                        }
                    }
                    #endregion
                }
            }

            return lParams;
        }


        /// <summary>
        /// Works like the label parser, but any wrapper key other than element, class or style is
        /// kept in AdditionalParameters and later rendered as an attribute, e.g. title = "x"
        /// becomes title="x".
        /// </summary>
        private static FieldParameters FieldParamsParser(object fieldParams)
        {
            FieldParameters fParams = new FieldParameters();
            if (fieldParams != null)
            {
                var values = new RouteValueDictionary(fieldParams);
                foreach (System.Collections.Generic.KeyValuePair<string, object> param in values)
                {
                    switch (param.Key)
                    {
                        #region content
                        case "content": fParams.FieldContent = param.Value.ToString(); break;
                        #endregion

                        #region wrapper
                        case "wrapper":
                            var wrapperValues = new RouteValueDictionary(param.Value);
                            foreach (System.Collections.Generic.KeyValuePair<string, object> wrapperParam in wrapperValues)
                            {
                                switch (wrapperParam.Key)
                                {
                                    case "element": fParams.Wrapper.ElementTag = wrapperParam.Value.ToString(); break;
                                    case "class": fParams.Wrapper.ElementClass = wrapperParam.Value.ToString(); break;
                                    case "style": fParams.Wrapper.ElementStyle = wrapperParam.Value.ToString(); break;
                                    default: fParams.Wrapper.AdditionalParameters[wrapperParam.Key] = wrapperParam.Value.ToString(); break;
                                }
                            }
                            break;
                        #endregion

                        default: break;
                    }
                }
            }

            return fParams;
        }


        /// <summary>
        /// Reads message and a nested wrapper; only element, class and style are taken from the
        /// wrapper.
        /// </summary>
        private static ValidationMessage ValidationMessageParser(object validationMessageParameters)
        {
            ValidationMessage vmParams = new ValidationMessage();
            if (validationMessageParameters != null)
            {
                var values = new RouteValueDictionary(validationMessageParameters);
                foreach (System.Collections.Generic.KeyValuePair<string, object> param in values)
                {
                    switch (param.Key)
                    {
                        #region message
                        case "message":
                            // A null message is skipped rather than converted, which leaves
                            // MessageText unset, so FormRow renders no message.
                            if (param.Value != null) 
                                vmParams.MessageText = param.Value.ToString(); 
                            break;
                        #endregion

                        #region wrapper
                        case "wrapper":
                            var wrapperValues = new RouteValueDictionary(param.Value);
                            foreach (System.Collections.Generic.KeyValuePair<string, object> wrapperParam in wrapperValues)
                            {
                                switch (wrapperParam.Key)
                                {
                                    case "element": vmParams.Wrapper.ElementTag = wrapperParam.Value.ToString(); break;
                                    case "class": vmParams.Wrapper.ElementClass = wrapperParam.Value.ToString(); break;
                                    case "style": vmParams.Wrapper.ElementStyle = wrapperParam.Value.ToString(); break;
                                    default: break;
                                }
                            }
                            break;
                        #endregion

                        default: break;
                    }
                }
            }

            return vmParams;
        }

        #endregion
    }
}
