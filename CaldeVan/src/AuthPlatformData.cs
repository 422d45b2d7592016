/*
 * Holds a label and a value that only code in this assembly can set; ToString returns the label
 * for display.
 */
namespace CaldeVan
{
    public class AuthPlatformData
    {
        public string Label
        {
            get;
            internal set;
        }

        public string Value
        {
            get;
            internal set;
        }



        public override string ToString()
        {
            return Label;
        }
    }
}
