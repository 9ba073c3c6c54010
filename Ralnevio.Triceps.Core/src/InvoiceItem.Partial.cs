/*
 * InvoiceItem ties itself to a parent Invoice through two members kept in step: InvoiceID and a
 * lazily loaded Invoice object. Setting the ID drops the cached object, and reading Invoice
 * fetches it from EntityDomain on first use. Both setters raise PropertyChanged under the name
 * Invoice.
 */
using System.ComponentModel;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof (InvoiceItemCollection))]
	[EntityDefaultProperty("Name")]
	[EntityReplication(400)]
	[EntitySkipRefresh]
	[EntityNonParameter]
  public class InvoiceItem : FormalItem
	{
		#region Constructors

		public InvoiceItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion
    #region Parent references

    private EntityID _invoiceID = EntityID.Null;

    [EntityExclude]
    public EntityID InvoiceID
    {
      get
      { 
        // A loaded object takes priority, so the returned ID always follows the cached parent's
        // current ID.
        if(_invoice != null) _invoiceID = _invoice.ID;
        return _invoiceID;
      }
      set
      {
        if(_invoiceID == value) return;
        _invoiceID = value;
        // Dropping the cached object forces the next Invoice read to fetch the entity for the new
        // ID.
        _invoice = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Invoice"));
      }
    }

    private Invoice _invoice;

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    [EntityDispositionNull(false)]
    [MapIgnore]
    [EntityPropertyReplication(ReplicationDirection.None)]
    public Invoice Invoice
    {
      get
      { 
        if(_invoice == null && !_invoiceID.IsNull) _invoice = EntityDomain.GetInvoice(_invoiceID);
        return _invoice;
      }
      set
      {
        if(_invoice == value) return;
        // If only the ID is held and the incoming object has that same non-null ID, the object is
        // not cached and no event fires. On a clone this shortcut is skipped, and the object is
        // stored anyway.
        if(!IsClone && _invoice == null && value != null && _invoiceID == value.ID && !value.ID.IsNull) return;
        _invoice = value;
        if(_invoice != null) _invoiceID = _invoice.ID;
        else _invoiceID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Invoice"));
      }

    }


    #endregion
	}
}
