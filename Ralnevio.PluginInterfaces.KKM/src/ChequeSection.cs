/*
 * Holds a cheque section's number, two tax group codes and a taxation system; ToString prints only
 * the number.
 */
namespace Ralnevio.PluginInterfaces.KKM
{
    public class ChequeSection
    {
        public int Section;
        public int TaxGroup1 = 0;
        public int TaxGroup2 = 0;

        public SNOType SNOType { get; set; } = SNOType.None;

        public ChequeSection(int section = 1)
        {
            Section = section;
            TaxGroup1 = 4; //БЕЗ НДС
            this.SNOType = SNOType.Envd;

        }

        /// <summary>
        /// A bare new ChequeSection() binds here rather than to the defaulted constructor, so
        /// TaxGroup1 stays 0 and SNOType stays None.
        /// </summary>
        public ChequeSection()
        {
        }

        public override string ToString()
        {
            return Section.ToString();
        }

    }
}
