/*
 * Contract that loads full item lists, either of any SearchItem subtype with a parameterless
 * constructor or of barcode items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.Searcher.Models;

namespace Ralnevio.Triceps.Core.Searcher.Operations
{
    public interface IElementsLoader
    {
        IList<T> LoadItems<T>() where T : SearchItem, new();
        IList<BarcodeItem> LoadBarcodeItems();
    }
}
