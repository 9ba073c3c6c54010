/*
 * Three typed lists over EntityCollection's untyped List: one for VehicleBase, one for Vehicle
 * that derives from it, and one for AgentVehicle. Each typed member passes straight through to
 * List. OnValidate throws ArgumentException for values of the wrong type. In the Vehicle list, the
 * base check runs first, so a value must pass both.
 */
using System.Runtime.Serialization;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// The DataContract attribute lets this list take part in data contract serialization.
    /// </summary>
    [DataContract]
	public class VehicleBaseCollection : EntityCollection
	{
        public VehicleBaseCollection(CollectionState state) : base(state) { }
        public VehicleBaseCollection() { }

        public void Insert(int index, VehicleBase value)
        {
            List.Insert(index, value);
        }

        public int Add(VehicleBase value)
        {
            // Returns the index that List.Add reports.
            return List.Add(value);
        }

        public void Remove(VehicleBase value)
        {
            List.Remove(value);
        }

        public VehicleBase this[int index]
        {
            get
            {
                return (VehicleBase)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(VehicleBase value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(VehicleBase value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // `is` is false for null, so null is rejected as well.
            if (!(value is VehicleBase))
                throw new System.ArgumentException("value should be VehicleBase for this collection", "value");
        } 
   }

    /// <summary>
    /// KnownType tells the data contract serializer to expect Vehicle instances in this list.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Vehicle))]
	public class VehicleCollection : VehicleBaseCollection
	{
        public VehicleCollection(CollectionState state) : base(state) { }
        public VehicleCollection() { }

        /// <summary>
        /// These typed members take Vehicle, so they overload the VehicleBase members rather than
        /// replacing them. Calls with a VehicleBase argument still reach the base methods, and
        /// OnValidate then decides whether the value is accepted.
        /// </summary>
        public void Insert(int index, Vehicle value)
        {
            List.Insert(index, value);
        }

        public int Add(Vehicle value)
        {
            return List.Add(value);
        }

        public void Remove(Vehicle value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// This indexer hides the base VehicleBase indexer. Through a VehicleBaseCollection
        /// reference, the base indexer is used instead.
        /// </summary>
        public Vehicle this[int index]
        {
            get
            {
                return (Vehicle)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(Vehicle value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(Vehicle value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            // Runs the VehicleBase check first, then requires Vehicle, so anything that is not a
            // Vehicle is refused here.
            base.OnValidate(value);
            if (!(value is Vehicle))
                throw new System.ArgumentException("value should be AgentVehicleItem for this collection", "value");
        }
    }

    /// <summary>
    /// Separate list for AgentVehicle with no link to the Vehicle lists; its members pass straight
    /// through to List.
    /// </summary>
    public class AgentVehicleCollection : EntityCollection
    {
        public AgentVehicleCollection(CollectionState state) : base(state) { }
        public AgentVehicleCollection() { }

        public void Insert(int index, AgentVehicle value)
        {
            List.Insert(index, value);
        }

        public int Add(AgentVehicle value)
        {
            return List.Add(value);
        }

        public void Remove(AgentVehicle value)
        {
            List.Remove(value);
        }

        public AgentVehicle this[int index]
        {
            get
            {
                return (AgentVehicle)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(AgentVehicle value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(AgentVehicle value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // `is` is false for null, so null values also throw.
            if (!(value is AgentVehicle))
                throw new System.ArgumentException("value should be AgentVehicle for this collection", "value");
        }
    }

}
