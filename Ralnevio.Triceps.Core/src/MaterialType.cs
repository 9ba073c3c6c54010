/*
 * Material kinds: material, product, tool, or consumption, with implicit values 0–3 in order.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum MaterialType
    {
        Material,
        Product,
        Tool,
        Consumption
    }
}
