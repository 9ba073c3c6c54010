/*
 * Groups workflow state and operation names per document type as public static readonly string
 * fields in nested States and Operations classes. The values are plain lowercase strings, and
 * several types share one, such as "executed" for Payment, ProductOrder and Supply. A state string
 * alone therefore does not tell which document type it belongs to.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// State and operation names of the workflow documents, one nested class per document type
    /// with nested States and Operations; TricepsTranslationBuilder reads their public static
    /// fields by reflection (TricepsWorkflow+&lt;Type&gt;+States / +Operations).
    /// </summary>
    public static class TricepsWorkflow
    {
        public static class Bonus
        {
            public static class States
            {
                /// <summary>
                /// This is static readonly rather than const, so callers read the value from the
                /// field at run time instead of having it copied into them at compile time.
                /// </summary>
                public static readonly string Active = "active";
            }

            public static class Operations
            {
                public static readonly string Expire = "expire";
            }
        }

        public static class Conversation
        {
            public static class States
            {
                /// <summary>
                /// "draft" is also the first ProductOrder state value, so the same text names
                /// states of two types.
                /// </summary>
                public static readonly string Draft = "draft";
            }

            public static class Operations
            {
                public static readonly string Process = "process";
            }
        }

        public static class Payment
        {
            public static class States
            {
                public static readonly string Executed = "executed";
            }

            /// <summary>
            /// Payment declares no operation names, so reflection over this class finds no fields.
            /// </summary>
            public static class Operations
            {
            }
        }

        public static class ProductOrder
        {
            public static class States
            {
                public static readonly string Draft = "draft";
                public static readonly string Processing = "processing";
                public static readonly string Executed = "executed";
            }

            public static class Operations
            {
            }
        }

        public static class ProductOrderSupplyMarker
        {
            public static class States
            {
                /// <summary>
                /// Supply markers have two states and no named operations.
                /// </summary>
                public static readonly string Expecting = "expecting";
                public static readonly string Received = "received";
            }

            public static class Operations
            {
            }
        }

        public static class Supply
        {
            public static class States
            {
                public static readonly string Executed = "executed";
            }

            public static class Operations
            {
            }
        }

        public static class Transport
        {
            public static class States
            {
                public static readonly string Received = "received";
            }

            /// <summary>
            /// Transport, like Supply, names a state but no operations.
            /// </summary>
            public static class Operations
            {
            }
        }
    }
}
