using System;
using System.IO;
using System.Linq;
using Selmevik.Web.Base.MultilanguageEditor;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// 002's translation editor with translationOn (tests/App.config): view strings are marked for
    /// the editor, and the translations the editor posts are saved into App_Data.
    /// </summary>
    [Collection(HcpRequest.Collection)]
    public class TranslationEditorTests
    {
        [Fact]
        public void StringsAreMarkedAndPostedTranslationsSavedIntoAppData()
        {
            var appData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            if (Directory.Exists(appData))
            {
                Directory.Delete(appData, true);
            }

            Directory.CreateDirectory(appData);

            new HcpRequest("1002/Account/List", initialize: false);
            Assert.Equal("_0000. Not found", ResourceStringDecorator.DecorateString("~/Themes/Default/Views/Error/NotFound.aspx", "Title", "Not found", null));

            const string Posted = "[{\"AssignedNumber\":1,\"LanguageCode\":\"de\",\"Path\":\"Themes/Default/Views/Error/App_LocalResources/NotFound.aspx\",\"TranslationKey\":\"Title\",\"TranslationValue\":\"Nicht gefunden\",\"DefaultValue\":\"Not found\"}]";
            var update = new HcpRequest("1002/Translations/Update", "translations=" + Uri.EscapeDataString(Posted), initialize: false);
            new ResourceUpdateHandler().ProcessRequest(update.Context);

            var saved = Directory.GetFiles(appData, "Translations*.resx").Select(File.ReadAllText).ToList();
            Assert.Contains(saved, text => text.Contains("<value>Nicht gefunden</value>"));
        }
    }
}
