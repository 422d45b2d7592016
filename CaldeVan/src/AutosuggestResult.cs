/*
 * Wraps the list of AutosuggestData items, which only code in this assembly can set.
 */
using System.Collections.Generic;

namespace CaldeVan
{
    public class AutosuggestResult
    {
        public List<AutosuggestData> Items
        {
            get;
            internal set;
        }
    }
}
