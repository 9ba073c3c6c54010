using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;
using Xunit;

// Entity descriptors are cached in a process-wide unsynchronised table, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralnevio.Triceps.Core.Tests
{
    /// <summary>
    /// Business rules in entity setters and getters, run in memory on entities without a domain.
    /// </summary>
    public class EntityRuleTests
    {
        /// <summary>
        /// A product counted in pieces (ID 1) that is also sold in boxes (ID 2) at rate 12. Its measures
        /// are put in directly, since a stored product would list them through the domain.
        /// </summary>
        private static Product ProductWithBox(bool fractal, out Measure box)
        {
            var piece = new Measure(null) { ID = new EntityID(1) };
            box = new Measure(null) { ID = new EntityID(2) };
            var product = new Product(null) { ID = new EntityID(10), DefaultMeasure = piece, Fractal = fractal };
            product.InitializeProductMeasures(new ProductMeasure(null) { Measure = box, Rate = 12 });
            return product;
        }

        [Fact]
        public void DocumentTotalsSumPriceTimesMeasureQuantityOfTheLines()
        {
            Measure box;
            var invoice = new Invoice(null);
            var boxes = new InvoiceItem(null) { Product = ProductWithBox(false, out box), Measure = box, Price = 100.004 };
            boxes.Quantity = 2;                       // 2 product units are 24 measure units at rate 12
            invoice.Items.Add(boxes);
            invoice.Items.Add(new InvoiceItem(null) { Quantity = 3, Price = 1.254 });   // no measure: counted as is

            Assert.Equal(100, boxes.Price);
            Assert.Equal(24, boxes.MeasureQuantity);
            Assert.Same(invoice, boxes.Invoice);
            Assert.Equal(24 * 100 + 3 * 1.25, invoice.TotalMoney, 6);

            // Setting the measure quantity converts back; user edits are whole units unless the
            // product is fractional.
            boxes.MeasureQuantity = 30.4;
            Assert.Equal(30, boxes.MeasureQuantity);
            Assert.Equal(2.5, boxes.Quantity);
            var fractal = new InvoiceItem(null) { Product = ProductWithBox(true, out box), Measure = box };
            fractal.MeasureQuantity = 3.6;
            Assert.Equal(3.6, fractal.MeasureQuantity, 6);
            Assert.Equal(0.3, fractal.Quantity, 6);

            // The total is rebuilt from the lines; an assigned value is not kept.
            var wayBill = new WayBill(null);
            wayBill.Items.Add(new WayBillItem(null) { Quantity = 4, Price = 2.5 });
            wayBill.TotalMoney = 99;
            Assert.Equal(10, wayBill.TotalMoney);
            Assert.Same(wayBill, wayBill.Items[0].WayBill);
        }

        [Fact]
        public void DiscountRecomputesTheCustomPriceFromTheInitialPrice()
        {
            var sale = new SaleItem(null) { InitialPrice = 200 };
            sale.DiscountValue = 15;
            Assert.Equal(0.15, sale.Discount);
            Assert.Equal(170, sale.CustomPrice);

            // A hand-set price holds until the initial price or the discount changes.
            sale.CustomPrice = 150;
            sale.InitialPrice = 100;
            Assert.Equal(85, sale.CustomPrice);
            sale.Discount = 0.1249;
            Assert.Equal(0.12, sale.Discount);
            Assert.Equal(88, sale.CustomPrice);
            Assert.Equal(12, sale.DiscountValue);

            // The work-order line keeps its own copy of the rule, with a fractional percentage.
            var part = new AssignmentProductItem(null) { InitialPrice = 200 };
            part.DiscountValue = 10.4;
            Assert.Equal(0.1, part.Discount);
            Assert.Equal(180, part.CustomPrice);
            Assert.Equal(10, part.DiscountValue);

            // A copy keeps the hand-set price and the batch.
            part.CustomPrice = 150;
            part.ProductBatch = new ProductBatch(null);
            AssignmentProductItem copy = part.CreateCopy();
            Assert.Equal(150, copy.CustomPrice);
            Assert.Same(part.ProductBatch, copy.ProductBatch);
        }

        [Fact]
        public void WorkOrderLineTakesTheDefaultMeasureAndConvertsQuantities()
        {
            Measure box;
            Product product = ProductWithBox(false, out box);
            var part = new AssignmentProductItem(null) { Product = product };
            Assert.Same(product.DefaultMeasure, part.Measure);

            part.Measure = box;
            part.Quantity = 2.5;
            Assert.Equal(30, part.MeasureQuantity);
            part.MeasureQuantity = 3;                 // no whole-unit rounding on this line type
            Assert.Equal(0.25, part.Quantity);

            // A measure known only by its ID, as on a loaded line, is kept when the product is set.
            var loaded = new AssignmentProductItem(null) { MeasureID = box.ID, Product = product };
            Assert.Equal(box.ID, loaded.MeasureID);
        }

        [Fact]
        public void ItemsAddedToAnOwnersCollectionAreLinkedBackToTheOwner()
        {
            var task = new Task(null);
            var relation = new TaskRelation(null);
            task.DependingTasks.Add(relation);
            Assert.Same(task, relation.TaskMain);

            var template = new ConductTemplate(null);
            var item = new ConductTemplateItem(null);
            template.Items.Add(item);
            Assert.Same(template, item.ConductTemplate);
        }

        [Fact]
        public void ReferenceIdsFollowAnObjectStoredAfterItWasAssigned()
        {
            var customer = new Agent(null);
            var saleReturn = new SaleReturn(null) { Customer = customer };
            var supplier = new ProductSupplier(null);
            var offer = new ProductSupplierItem(null) { Supplier = supplier };
            customer.ID = new EntityID(5);            // the referenced objects are stored first
            supplier.ID = new EntityID(7);
            Assert.Equal(new EntityID(5), saleReturn.CustomerID);
            Assert.Equal(new EntityID(7), offer.SupplierID);
        }

        [Fact]
        public void ClearingAReferenceKnownOnlyByIdClearsTheId()
        {
            var expression = new FilterGroupExpression(null) { FilterID = new EntityID(3), EntityType = "Agent", EntityID = new EntityID(5) };
            expression.Filter = null;
            expression.Entity = null;
            Assert.True(expression.FilterID.IsNull);
            Assert.True(expression.EntityID.IsNull);
            Assert.Null(expression.EntityType);
        }

        [Fact]
        public void AVehicleWithoutACatalogueModelShowsItsTypedModel()
        {
            var vehicle = new Vehicle(null) { Model = "Corolla", VIN = "JT123" };
            Assert.Equal("Corolla", vehicle.Model);
            Assert.Equal("Corolla, VIN: JT123", vehicle.FullName);
        }

        [Fact]
        public void ProductQuantityFunctionSumsTheRemaindersOfAStandaloneProductItem()
        {
            Warehouse main = new Warehouse(null), shop = new Warehouse(null);
            var product = new Product(null);
            product.InitializeRemainder(new WarehouseItem(null) { Warehouse = main, Quantity = 3 });
            product.InitializeRemainder(new WarehouseItem(null) { Warehouse = shop, Quantity = 5 });
            var line = new AssignmentProductItem(null) { Product = product };

            var function = new FunctionProductQuantity();
            Assert.Equal(3.0, function.Execute(null, null, new object[] { line, main }));
            Assert.Equal(8.0, function.Execute(null, null, new object[] { line }));
            Assert.Equal(8.0, function.Execute(line, null, new object[0]));     // called on the item itself
        }

        [Fact]
        public void FormulaPriceIsComputedFromTheBasePriceWithThePriceListParameterSet()
        {
            var retail = new PriceList(null);
            var wholesale = new PriceList(null) { PriceListValuesType = PriceListValuesType.Formula, BasePriceList = retail, Order = 2, Formula = "Value * @PriceList.Order" };
            var product = new Product(null);
            product.Prices.Add(new Price((IEntityDomain)null) { PriceList = retail, Value = 100, ValidFrom = DateTime.Today });

            var price = (Price)new FunctionProductPrice().Execute(product, null, new object[] { wholesale });
            Assert.Equal(200, price.Value);
        }

        [Fact]
        public void AddressFormatsThePartsGivenAndNamesTheMissingRequiredOnes()
        {
            Assert.Equal("101000, Россия, г. Москва, ул. Тверская, д. 5, к. 12, подъезд 2",
                Address.FormatAddress(" 101000 ", "Россия", null, "г. Москва", "", "Тверская", "5", "12", "подъезд 2"));
            Assert.Equal("д. 5", Address.FormatAddress(null, null, null, null, null, null, "5", null, null));
            Assert.Equal("", Address.FormatAddress("", " ", null, null, null, null, null, null, null));

            Assert.Equal(new[] { "City", "House" }, Address.IsAddressEmpty("", "", "", " ", "", "Тверская", "", "", ""));
            Assert.Empty(Address.IsAddressEmpty("", "", "", "Москва", "", "Тверская", "5", "", ""));

            // The entity shows its full name, which leaves the hull out.
            var address = new Address(null) { Index = "101000", City = "Москва", House = "5", Hull = "2" };
            Assert.Equal("101000, г. Москва, д. 5", address.ToString());
        }

        [Fact]
        public void AgentVehicleIsCurrentWithinItsDatesAndUnsetEndIsOpen()
        {
            var vehicle = new AgentVehicle(null);
            Assert.True(vehicle.IsCurrent);           // both dates unset (1900-01-01)

            vehicle.ValidFrom = DateTime.Now.AddDays(-10);
            vehicle.ValidTo = DateTime.Now.AddDays(-1);
            Assert.False(vehicle.IsCurrent);
            vehicle.ValidTo = DateTime.Now.AddDays(1);
            Assert.True(vehicle.IsCurrent);
            vehicle.ValidFrom = DateTime.Now.AddDays(1);
            Assert.False(vehicle.IsCurrent);
        }
    }
}
