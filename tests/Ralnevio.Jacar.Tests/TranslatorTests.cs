/*
 * Writes a binary resources file with keys under the $ root, then reads it back through a
 * translator. Keys given to TranslateKey are relative to $, and a block collection reads the
 * entries under one prefix. An unknown key is not an error.
 */
using System.Resources;
using Ralnevio.Jacar.Localization;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class TranslatorTests
    {
        [Fact]
        public void Translator_ReadsKeysAndBlocksFromAResourcesFile()
        {
            using (var temp = new TempFolder())
            {
                string file = temp.File("ru.resources");
                using (var writer = new ResourceWriter(file))
                {
                    writer.AddResource("$.Title", "Репликация");
                    writer.AddResource("$.Menu.Open", "Открыть");
                    writer.AddResource("$.Menu.Open.Description", "Открыть документ");
                    // Generate writes the file, and the writer is disposed before the translator
                    // opens the same path.
                    writer.Generate();
                }

                using (var translator = new Translator(new TranslationReaderResX(file)))
                {
                    // The block is rooted at $.Menu, so its indexer takes the rest of the key,
                    // such as Open.
                    var menu = new BlockStringCollection(translator, "$.Menu");

                    Assert.Equal("Репликация", translator.TranslateKey("Title"));
                    Assert.Equal("Открыть", menu["Open"].Value);
                    Assert.Equal("$.Missing", translator.TranslateKey("Missing"));   // a missing key shows its path
                }
            }
        }

        [Fact]
        public void Translator_KeyThatOnlyPrefixesAnother_IsMissing()
        {
            using (var temp = new TempFolder())
            {
                string file = temp.File("ru.resources");
                using (var writer = new ResourceWriter(file))
                {
                    writer.AddResource("$.Menu.OpenFile", "Открыть файл");
                    writer.Generate();
                }

                using (var translator = new Translator(new TranslationReaderResX(file)))
                    Assert.Equal("$.Menu.Open", translator.TranslateKey("Menu.Open"));
            }
        }
    }
}
