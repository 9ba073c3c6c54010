/*
 * Types a custom value may hold. Unknown is -1, and the other codes leave gaps, so 4, 5, 8–10 and
 * 14–20 match no member. Numbers can't be assumed contiguous.
 */
using System;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum TypeOfCustomValue
    {
        Unknown = -1,
        Boolean = 0,
        Int = 1,
        Double = 2,
        Money = 3,
        DateTime = 6,
        TimeSpan = 7,
        String = 11,
        Text = 12,
        Expression = 13,
        MediaFile = 21
    }
}
