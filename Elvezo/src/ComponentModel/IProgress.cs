/*
 * A progress display contract with caption text, a Minimum to Maximum range, a current Value and
 * an InvokeRequired flag.
 */
using System;

namespace Elvezo.ComponentModel {
    public interface IProgress {
        string Text { get; set; }
        int Maximum { get; set; }
        int Minimum { get; set; }
        int Value { get; set; }
        bool InvokeRequired { get; }
    }
}
