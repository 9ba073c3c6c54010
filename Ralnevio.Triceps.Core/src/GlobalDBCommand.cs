using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities.Configuration
{
    /// <summary>
    /// SQL command for the whole database, run when the record is stored (e.g. the delete
    /// statements of EntityDomainTriceps.DeleteEntitySingle/DeleteEntityFull).
    /// </summary>
    [EntityReplication(1000)]
    public class GlobalDBCommand : TricepsEntityBase
    {
        private string _commandBody = "";

        protected GlobalDBCommand() { }

        public GlobalDBCommand(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        [EntityDispositionLength(4000)]
        public string CommandBody
        {
            get { return _commandBody; }
            set
            {
                if (_commandBody == value) return;
                _commandBody = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CommandBody"));
            }
        }
    }
}
