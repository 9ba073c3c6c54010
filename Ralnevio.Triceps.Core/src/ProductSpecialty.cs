/*
 * How common a product is, numbered 0–4 from NotDefined through Common, Occasional, Scarce to
 * Exclusive.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ProductSpecialty
    {
        NotDefined = 0,
        Common = 1,
        Occasional = 2,
        Scarce = 3,
        Exclusive = 4
    }
}
