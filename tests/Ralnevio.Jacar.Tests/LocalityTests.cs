/*
 * Checks the locality service, which maps owner objects to locality objects that hold services for
 * that owner. A locality type is registered against a class or an interface, and CreateLocality
 * picks the registered type matching the owner's base class or one of its interfaces. A locality
 * must be added with AddLocality before GetLocality finds it by its owner, and RemoveLocality
 * undoes that.
 */
using System;
using Ralnevio.Jacar.Locality;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class LocalityTests
    {
        public interface IDocumentView { }
        public interface IStatusBar { }
        public class Form { }
        public class OrderForm : Form { }
        public class ReportView : IDocumentView { }
        public class StatusBar : IStatusBar { }

        /// <summary>
        /// Only forwards owner and service to the base constructor, so the test can tell which
        /// registered type was chosen.
        /// </summary>
        public class FormLocality : LocalityObject
        {
            public FormLocality(object owner, LocalityService service) : base(owner, service) { }
        }

        public class ViewLocality : LocalityObject
        {
            public ViewLocality(object owner, LocalityService service) : base(owner, service) { }
        }

        [Fact]
        public void LocalityService_GivesEachOwnerItsOwnServiceScope()
        {
            var localities = new LocalityService();
            localities.RegisterLocalityType(typeof(Form), typeof(FormLocality));
            var first = new OrderForm();
            var second = new OrderForm();
            var bar = new StatusBar();

            LocalityObject locality = localities.CreateLocality(first);
            // The status bar goes into the first form's local services only, so the second form's
            // locality returns null for it.
            locality.LocalServices.Add(typeof(IStatusBar), bar);
            localities.AddLocality(locality);
            localities.AddLocality(localities.CreateLocality(second));

            Assert.IsType<FormLocality>(locality);   // registered for a base class
            Assert.Same(bar, localities.GetLocality(first).GetService(typeof(IStatusBar)));
            Assert.Null(localities.GetLocality(second).GetService(typeof(IStatusBar)));

            // After removal, the lookup by the first form finds nothing.
            localities.RemoveLocality(locality);
            Assert.Null(localities.GetLocality(first));
        }

        [Fact]
        public void LocalityService_FindsATypeRegisteredForAnInterfaceOfTheOwner()
        {
            var localities = new LocalityService();
            localities.RegisterLocalityType(typeof(IDocumentView), typeof(ViewLocality));

            Assert.IsType<ViewLocality>(localities.CreateLocality(new ReportView()));
            // StatusBar matches no registered class or interface, so CreateLocality returns null
            // rather than a default locality.
            Assert.Null(localities.CreateLocality(new StatusBar()));
        }
    }
}
