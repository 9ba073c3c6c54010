using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
   /// <summary>`
   /// Provides services related to Windows Forms designers.
   /// </summary>
   public sealed class Designer
   {
      static readonly Type interfaceType = typeof(IDesignerHost);
      const int _skipStackFrames = 0;

      /// <summary>
      /// If the given component is in design mode, returns true; otherwise returns false.
      /// </summary>
      static public bool IsDesignMode(IComponent component)
      {
         // A sited component answers directly; only unsited components fall back to the stack
         // walk.
         if(component.Site != null)
            return component.Site.DesignMode;

         System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
         int frameCount = stackTrace.FrameCount;
         for(int i = 0; i < frameCount; i++)
         {
            Type reflectedType = stackTrace.GetFrame(i).GetMethod().DeclaringType;

            // A frame whose method is declared by an IDesignerHost implementation means a design
            // host is on the call stack.
            if(interfaceType.IsAssignableFrom(reflectedType))
               return true;
         }

         return false;
      }

      private Designer() { }
   }
}
