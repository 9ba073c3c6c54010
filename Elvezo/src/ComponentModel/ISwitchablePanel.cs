/*
 * Declares two parameterless callbacks, Displaying and Hiding, for panels to implement.
 */
namespace Elvezo.ComponentModel {
    public interface ISwitchablePanel {
        void Displaying();
        void Hiding();
    }
}
