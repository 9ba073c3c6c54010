/*
 * Keeps a typed list of WizardButton items and ties each button's link to a panel to its
 * membership. Adding, inserting or replacing an item points the button at the owning WizardPanel,
 * and removing or clearing sets that link to null. Buttons can be looked up by position or by
 * their Code.
 */
namespace Elvezo.Windows.Forms
{
    public class WizardButtonCollection : Elvezo.Collections.NotifyCollection
    {
        /// <summary>
        /// The panel given to the constructor, handed to every button that joins the list.
        /// </summary>
        private WizardPanel _owner;

        public WizardButtonCollection(WizardPanel panel)
        {
            _owner = panel;
        }

        public int Add(WizardButton value)
        {
            return (List.Add(value));
        }

        public void AddRange(WizardButton[] values)
        {
            // Each item goes through Add, so the insert hooks run once per button; a null array
            // throws when the loop starts.
            foreach (var item in values)
                Add(item);
        }

        public void Remove(WizardButton value)
        {
            List.Remove(value);
        }

        public void Insert(int index, WizardButton value)
        {
            List.Insert(index, value);
        }

        public bool Contains(WizardButton value)
        {
            return (List.Contains(value));
        }

        public WizardButton this[int index]
        {
            get
            {
                // The `as` cast yields null instead of throwing if a slot holds something other
                // than a WizardButton.
                return (List[index] as WizardButton);
            }
        }

        public WizardButton this[string code]
        {
            get
            {
                // A linear search that returns the first button whose Code equals the key by
                // ordinal string equality, or null when none matches.
                foreach (WizardButton item in List)
                    if (item.Code == code)
                        return item;
                return null;
            }
        }

        public int IndexOf(WizardButton value)
        {
            return (List.IndexOf(value));
        }

        protected override void OnClear()
        {
            // Runs before the base clear, while InnerList still holds the buttons, so each one is
            // detached before the list empties.
            foreach (WizardButton item in InnerList)
                item.SetWizardPanel(null);
            base.OnClear();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // The owner is set only after the base hook completes, so a button is attached only
            // once its insert has gone through.
            base.OnInsertComplete(index, value);
            ((WizardButton)value).SetWizardPanel(_owner);
        }

        protected override void OnRemove(int index, object value)
        {
            ((WizardButton)value).SetWizardPanel(null);
            base.OnRemove(index, value);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // On replacement the old button is detached before the new one is attached.
            base.OnSetComplete(index, oldValue, newValue);
            ((WizardButton)oldValue).SetWizardPanel(null);
            ((WizardButton)newValue).SetWizardPanel(_owner);
        }
    }
}
