/*
 * Declares the document support levels and the build-wide constants: description, title, version
 * strings for code, database, layout and views, plus protection and beta flags.
 */
using System;

namespace Ralnevio.Triceps.Core
{
    public enum DocumentSupportLevel
    {
        Sales,
        SalesAndFormal,
        Sales1C,
        ProductOrder,
        CTO,
        All
    }

    public static class CoreVersionInfo
    {
        /// <summary>
        /// Const values are copied into calling assemblies when those are compiled, so changing one
        /// means rebuilding every caller.
        /// </summary>
        public const DocumentSupportLevel SupportLevel = DocumentSupportLevel.All;
        public const bool UsbProtection = false;
        public const string Description = "Система учёта.";
        public const string Version = "1.10.19.6";
        public const string DBVersion = "1.10.19.0";
        public const string LayoutVersion = "1.9.2.0";
        public const string PrivateViewsVersion = "1.9.2.8";
        public const string Title = "Ralnevio Triceps";
        public const string Company = "Ralnevio";
        public const string Signature = "Triceps";
        public const bool Beta = false;
    }
}
