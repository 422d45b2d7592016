/*
 * Pairs a suggestion text with a URL that only code in this assembly can set; ToString returns the
 * text for display.
 */
namespace CaldeVan
{
    public class AutosuggestData
    {
        public string Text
        {
            get;
            internal set;
        }

        public string URL
        {
            get;
            internal set;
        }



        public override string ToString()
        {
            return Text;
        }
    }
}
