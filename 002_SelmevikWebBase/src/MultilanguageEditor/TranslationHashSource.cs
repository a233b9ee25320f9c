namespace Selmevik.Web.Base.MultilanguageEditor
{
    /// <summary>
    /// The pair a translation's Crc32Hash is computed from. The property names and their order
    /// match the anonymous type { path, translationKey } in TranslationDocument, so both serialise
    /// to the same JSON and give the same checksum.
    /// </summary>
    public class TranslationHashSource<T1, T2>
    {
        public TranslationHashSource(T1 path, T2 translationKey)
        {
            this.path = path;
            this.translationKey = translationKey;
        }

        public T1 path { get; private set; }

        public T2 translationKey { get; private set; }
    }
}
