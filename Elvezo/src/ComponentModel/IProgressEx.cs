/*
 * Adds Push and Pop operations to IProgress; implementations define their meaning.
 */
using System;

namespace Elvezo.ComponentModel {
    public interface IProgressEx : IProgress {
        void Push();
        void Pop();
    }
}
