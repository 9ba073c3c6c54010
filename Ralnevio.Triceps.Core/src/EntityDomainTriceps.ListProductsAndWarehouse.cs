/*
 * Query methods of the Triceps entity domain that return typed collections or single entities for
 * vehicles, products, warehouse stock, stock sequences, kits, sales, orders and related records.
 * Almost every method builds a Jacar Expression tree over property names, wraps it in a Condition,
 * passes it to the inherited List or Load with the "Condition" mode, and casts the result to the
 * matching collection type. The vehicle search and allowed-agent lookup build raw SQL text and
 * pass it in "Query" mode instead. A few methods work in memory, deduplicating or filtering
 * results after the call to List.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using System.Text;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
  public partial class EntityDomainTriceps : EntityDomainSourced
  {
    /// <summary>
    /// Выдаёт коллекцию контрагентских машин, удовлетворящих условию поиска
    /// </summary>
    /// <param name="searchedString">Значение поисковой формы</param>
    public AgentVehicleCollection ListAgentVehicles(string searchedString)
    {
      // The joins let the search match the vehicle's vendor and model names as well as its own
      // columns. The trailing "where 1=1" lets every search token append its own "and (...)" group
      // with no special case for the first one.
      StringBuilder sqlparam = new StringBuilder("left join Vehicle v on v.VehicleID = [AgentVehicle].[VehicleID] " +
                                                 "left join VehicleVendor ven on ven.VehicleVendorID = v.[VendorID] " +
                                                 "left join VehicleModel vm on vm.VehicleModelID = v.[VehicleModelID] where 1=1 ");
      // Single quotes are doubled so that each token stays inside the '%...%' string literal it is
      // formatted into below. A null searchedString throws here.
      searchedString = searchedString.Replace("'", "''");
      // Splitting on single spaces means consecutive spaces yield empty tokens, and an empty input
      // yields one empty token. An empty token produces like '%%', which matches any row where at
      // least one of the six expressions is non-null.
      string[] Parameters = searchedString.Split(' ');
      if(Parameters.Length > 0) {
        string[] ReplaceChars = new string[] { " ", "(", ")", ".", "-" };

        // Each token adds one parenthesised OR group, and the groups are ANDed together, so every
        // token must match at least one column. For example, "ABC 123" keeps only vehicles where
        // "ABC" appears in some column and "123" also appears in some column.
        foreach(string param in Parameters) {
          // The column value has spaces, brackets, dots and hyphens removed before comparison, so
          // "A 12-3" in the database matches the token "A123". The token itself is inserted as
          // typed.
          sqlparam.AppendFormat("and ({0} like '%{1}%'", MakeReplaceQuery("v.RegisterNumber", ReplaceChars), param);
          sqlparam.AppendFormat(" or {0} like '%{1}%'", MakeReplaceQuery("v.FrameNumber", ReplaceChars), param);
          sqlparam.AppendFormat(" or {0} like '%{1}%'", MakeReplaceQuery("v.EngineNumber", ReplaceChars), param);
          sqlparam.AppendFormat(" or {0} like '%{1}%'", MakeReplaceQuery("v.Complectation", ReplaceChars), param);
          sqlparam.AppendFormat(" or {0} like '%{1}%'", MakeReplaceQuery("vm.Name", ReplaceChars), param);
          // The closing bracket ends the OR group opened by the "and (" in the first clause for
          // this token.
          sqlparam.AppendFormat(" or {0} like '%{1}%' )", MakeReplaceQuery("ven.Name", ReplaceChars), param);
        }
      }

      // The SQL fragment is passed to List in "Query" mode with the AgentVehicle table as the base
      // that the joins refer to.
      return (AgentVehicleCollection)List(typeof( AgentVehicle ), "Query", sqlparam.ToString());
    }
    /// <summary>
    /// Wraps a column expression in one nested SQL Replace call per character, each removing that
    /// character. For example, with param "v.X" and chars {" ", "("}, the opening part becomes
    /// "Replace(Replace(" and the closing part becomes ", ' ', ''), '(', '')", which gives
    /// "(Replace(Replace(v.X, ' ', ''), '(', ''))". An empty array returns "(v.X)".
    /// </summary>
    private string MakeReplaceQuery(string param, string[] replaceChars)
    {
      string query = "";
      string queryEnd = "";

      foreach(string chr in replaceChars) {
        query += "Replace(";
        // Quotes in a replaced character are doubled so that the character literal stays
        // well-formed.
        queryEnd += ", '" + chr.Replace("'", "''") + "', '')";
      }

      return string.Format("({0}{1}{2})", query, param, queryEnd);
    }

    /// <summary>
    /// Выдаёт коллекцию контрагентских машин
    /// </summary>
    public AgentVehicleCollection ListAgentVehicles()
    {
      // Without a condition, List returns every AgentVehicle.
      return (AgentVehicleCollection)List(typeof(AgentVehicle));
    }

    /// <summary>
    /// Выдаёт список объектов типа Product относящихся к определенной группе
    /// </summary>
    /// <param name="productGroup">Группа товаров</param>
    /// <returns>Список объектов типа Product относящихся к определенной группе</returns>
    public ProductCollection ListProducts(ProductGroup productGroup)
    {
      // The comparison is against the ProductGroup entity itself rather than its ID. The same
      // pattern is used by the other single-property filters below.
      Condition condition = new Condition(Expression.Equal(Expression.Property("ProductGroup"), Expression.Constant(productGroup)));
      return (ProductCollection)List(typeof(Product), "Condition", condition);
    }

    public AgentCollection GetAllowedAgents(string documentType, string targetProperty, string conditionProperty, Agent agent)
    {
      // The placeholders are {0} the document table, {1} the prefix of the column whose agents are
      // returned, {2} the prefix of the filter column, and {3} the agent's ID. For example,
      // ("Sale", "Customer", "Seller", agent 5) selects CustomerID from Sale where SellerID = 5.
      // GROUP BY makes each agent ID appear once, so the inner join yields each Agent at most
      // once. Rows with a null target ID are excluded.
      return (AgentCollection)List(typeof(Agent), "Query", new object[] {string.Format(@"
inner join (
select {1}ID AgentID from {0}
where {2}ID = {3} and {1}ID is not null
group by {1}ID
) data on data.AgentID = Agent.AgentID", documentType, targetProperty, conditionProperty, agent.ID.Value)});
    }

    /// <summary>
    /// Выдаёт коллекцию продукции, удовлетворящих условию поиска barcode
    /// Если нет Product, который удовлетворяет условию поиска, выдаёт пустую коллекцию
    /// </summary>
    /// <param name="barcode">Штриход продукции</param>
    /// <returns>Коллекцию Продукции</returns>
    public ProductCollection ListProductsByBarcode(string barcode)
    {
      // A fresh empty collection is returned for a null or empty barcode, so ListBarcodes is
      // called only with a real value.
      ProductCollection products = new ProductCollection();
      if(!string.IsNullOrEmpty(barcode)) {
        // Barcodes are filtered by the entity type name "Product". Their Reference is then
        // collected, skipping null references and products already added when several barcodes
        // point to the same product.
        BarcodeCollection barcodes = ListBarcodes(barcode, typeof(Product).Name);
        foreach(Barcode item in barcodes) {
          if(item.Reference != null && !products.Contains(item.Reference))
            products.Add(item.Reference);
        }
      }
      return products;
    }

    /// <summary>
    /// Выдаёт коллекцию продукции, удовлетворящих условию поиска oem
    /// Если нет Product, который удовлетворяет условию поиска, выдаёт пустую коллекцию
    /// </summary>
    /// <param name="oem">oem продукции</param>
    /// <returns>Коллекцию Продукции</returns>
    public ProductCollection ListProductsByOEM(string oem)
    {
      // Both the requested OEM and each product's OEM go through the same normalisation before the
      // equality test, so formatting differences that NormalizeOem removes do not prevent a match.
      oem = OemUtils.NormalizeOem(oem);
      // Every product is loaded and the comparison runs in memory rather than in a query.
      ProductCollection allProducts = ListProducts();
      ProductCollection result = new ProductCollection();
      foreach(Product item in allProducts) {
        // Products with no OEM, or only whitespace, are skipped, so they never match even if the
        // normalised search value is empty.
        if(string.IsNullOrEmpty(item.OEM) || item.OEM.Trim().Length == 0)
          continue;

        if(oem == OemUtils.NormalizeOem(item.OEM)) {
          result.Add(item);
        }
      }
      return result;
    }

    /// <summary>
    /// Выдаёт список объектов типа Product по определенной мере учёта
    /// </summary>
    /// <param name="measure">Мера учёта</param>
    /// <returns>Список объектов типа Product по определенной мере учёта</returns>
    public ProductCollection ListProductsByMeasure(Measure measure)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("DefaultMeasure"), Expression.Constant(measure)));
      return (ProductCollection)List(typeof(Product), "Condition", condition);
    }

    public WarehouseItemCollection ListWarehouseItems(Warehouse warehouse)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("Warehouse"), Expression.Constant(warehouse)));
      return (WarehouseItemCollection)List(typeof(WarehouseItem), "Condition", condition);
    }

    public WarehouseItemCollection ListWarehouseItems(Product product)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("Product"), Expression.Constant(product)));
      return (WarehouseItemCollection)List(typeof(WarehouseItem), "Condition", condition);
    }

    /// <summary>
    /// Выдаёт список объектов типа WarehouseItem
    /// </summary>
    public WarehouseItemCollection ListWarehouseItems()
    {
      return (WarehouseItemCollection)List(typeof(WarehouseItem));
    }

    public WarehouseProductSequenceCollection ListWarehouseProductSequencesByReferenceOut(TricepsEntityBase referenceOut)
    {
      // ReferenceOut is matched as a pair of values: the simple runtime type name of the entity
      // and its ID value. Two entities of different types that share an ID are told apart only by
      // ReferenceOutType.
      Expression condition = Expression.And(
          Expression.Equal(Expression.Property("ReferenceOutType"), Expression.Constant(referenceOut.GetType().Name)),
          Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(referenceOut.ID.Value)));
      Condition cond = new Condition(condition);
      return (WarehouseProductSequenceCollection)List(typeof(WarehouseProductSequence), "Condition", cond);
    }

    public WarehouseProductSequenceCollection ListWarehouseProductSequencesByReferenceIn(TricepsEntityBase referenceIn)
    {
      // Unlike the ReferenceOut lookup, ReferenceIn is compared with the entity itself and no type
      // name is checked.
      Expression condition = Expression.Equal(Expression.Property("ReferenceIn"), Expression.Constant(referenceIn));
      Condition cond = new Condition(condition);
      return (WarehouseProductSequenceCollection)List(typeof(WarehouseProductSequence), "Condition", cond);
    }
    public WarehouseProductSequenceCollection ListWarehouseProductSequencesByProductBatch(ProductBatch productBatch)
    {
      Expression condition = Expression.Equal(Expression.Property("ProductBatch"), Expression.Constant(productBatch));
      // Only sequences of the batch whose ReferenceOut is null are returned.
      Expression condition2 = Expression.And(condition, Expression.Equal(Expression.Property("ReferenceOut"), Expression.Constant(null)));
      Condition cond = new Condition(condition2);
      return (WarehouseProductSequenceCollection)List(typeof(WarehouseProductSequence), "Condition", cond);
    }
    public WarehouseProductSequenceCollection ListWarehouseProductSequencesByKitWps(WarehouseProductSequence kitWps)
    {
      Expression condition = Expression.Equal(Expression.Property("KitWps"), Expression.Constant(kitWps));
      Condition cond = new Condition(condition);
      return (WarehouseProductSequenceCollection)List(typeof(WarehouseProductSequence), "Condition", cond);
    }

    /// <summary>
    /// Выдаёт список элементов комплектации
    /// Если нет элементов комплектции выдаёт пустую коллекцию
    /// </summary>
    public CombineItemCollection ListCombineItems(Combine combine)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("Combine"), Expression.Constant(combine)));
      return (CombineItemCollection)List(typeof(CombineItem), "Condition", condition);
    }
    /// <summary>
    /// Выдаёт список компонент элементов комплектации
    /// Если нет компонент для элемента комплектции - выдаёт пустую коллекцию
    /// </summary>
    /// <returns>Элементы комплектации</returns>
    public CombineItemComponentCollection ListCombineItemComponents(CombineItem combineItem)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("CombineItem"), Expression.Constant(combineItem)));
      return (CombineItemComponentCollection)List(typeof(CombineItemComponent), "Condition", condition);
    }

    /// <summary>
    /// выдаёт список взаимозаменяемых к данному товару товаров
    /// </summary>
    /// <param name="product">Товар для которого ищем взаимозаменяемые позиции</param>
    public PluralProductCollection ListPluralProducts(Product product)
    {
      Expression condition = Expression.Equal(Expression.Property("Product"), Expression.Constant(product));
      // The dotted property path filters on the Active flag of each item's parent PluralProduct,
      // so items of inactive groups are excluded.
      Expression activeCondition = Expression.Equal(Expression.Property("PluralProduct.Active"), Expression.Constant(true));
      Condition cond = new Condition(Expression.And(condition, activeCondition));
      PluralProductItemCollection col = (PluralProductItemCollection)List(typeof(PluralProductItem), "Condition", cond);
      PluralProductCollection plurals = new PluralProductCollection();

      // A product can have several items in one group, so each PluralProduct is added once.
      foreach(PluralProductItem item in col) {
        if(!plurals.Contains(item.PluralProduct))
          plurals.Add(item.PluralProduct);
      }

      return plurals;
    }

    // ListAdjacentProducts - выдаёт список смежных к данному товару товаров
    public ProductCollection ListAdjacentProducts(Product product, PluralType adjacents)
    {
      // First stage: find the active groups of the requested PluralType that contain the product.
      // Second stage: gather the other products in those groups.
      Expression condition = Expression.Equal(Expression.Property("Product"), Expression.Constant(product));
      Expression activeCondition = Expression.Equal(Expression.Property("PluralProduct.Active"), Expression.Constant(true));
      Expression pluralCondition = Expression.Equal(Expression.Property("PluralProduct.PluralType"), Expression.Constant(adjacents));

      Condition cond = new Condition(Expression.And(Expression.And(condition, activeCondition), pluralCondition));

      PluralProductItemCollection col = (PluralProductItemCollection)List(typeof(PluralProductItem), "Condition", cond);
      PluralProductCollection plurals = new PluralProductCollection();

      foreach(PluralProductItem item in col) {
        if(!plurals.Contains(item.PluralProduct))
          plurals.Add(item.PluralProduct);
      }

      // сдесь мы уже получили список смежных товаров
      ProductCollection products = new ProductCollection();

      foreach(PluralProduct plural in plurals) {
        foreach(PluralProductItem item in plural.Items) {
          // The product itself is excluded by object identity through ReferenceEquals, not by the
          // equality that Contains uses. Products shared by several groups are added once.
          if(!ReferenceEquals(item.Product, product) && !products.Contains(item.Product))
            products.Add(item.Product);
        }
      }

      return products;
    }

    public WarehouseItem LoadWarehouseItem(Product product, Warehouse warehouse)
    {
      // Both conditions must hold, so this looks up the single stock record for one product in one
      // warehouse through Load.
      Expression condition1 = Expression.Equal(Expression.Property("Product"), Expression.Constant(product));
      Expression condition2 = Expression.Equal(Expression.Property("Warehouse"), Expression.Constant(warehouse));

      Condition condition = new Condition(Expression.And(condition1, condition2));
      return (WarehouseItem)Load(typeof(WarehouseItem), "Condition", condition);
    }

    /// <summary>
    /// Метод возвращает список элемент спецификации расходной накладной
    /// </summary>
    public SaleItemCollection ListSaleItems(Sale sale)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("Sale"), Expression.Constant(sale)));
      return (SaleItemCollection)List(typeof(SaleItem), "Condition", condition);
    }

    /// <summary>
    /// Метод возвращает список элемент спецификации возврата от покупателя
    /// </summary>
    public SupplyReturnItemCollection ListSupplyReturnItems(SupplyReturn supplyReturn)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("SupplyReturn"), Expression.Constant(supplyReturn)));
      return (SupplyReturnItemCollection)List(typeof(SupplyReturnItem), "Condition", condition);
    }

    /// <summary>
    /// Метод возвращает список элементов маршрута производства
    /// </summary>
    /// <param name="workflow">Маршрут производства</param>
    /// <returns>Список элементов маршрута производства</returns>
    public ProductOrderWorkflowItemCollection ListWorkflowItems(ProductOrderWorkflow workflow)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("Workflow"), Expression.Constant(workflow)));
      return (ProductOrderWorkflowItemCollection)List(typeof(ProductOrderWorkflowItem), "Condition", condition);
    }


    /// <summary>
    /// Метод возвращающий список действующих форсмажоров на текущий день
    /// </summary>
    public ForceMajeurCollection FindForceMajeur(DateTime today)
    {
      // Both bounds are inclusive: a force majeure whose To equals today is still returned, and so
      // is one whose From equals today. Inactive records are excluded.
      Expression fromCondition = Expression.LessOrEqual(Expression.Property("From"), Expression.Constant(today));
      Expression toCondition = Expression.GreaterOrEqual(Expression.Property("To"), Expression.Constant(today));
      Expression activeCondition = Expression.Equal(Expression.Property("Active"), Expression.Constant(true));

      Condition condition = new Condition(Expression.And(Expression.And(fromCondition, toCondition), activeCondition));
      return (ForceMajeurCollection)List(typeof(ForceMajeur), "Condition", condition);
    }

    /// <summary>
    /// метод возвращающий список настроек карт объектов
    /// </summary>
    public EntityTemplateMappingCollection EntityTemplateMappingItems(RelationProtoType protoType)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("RelationProtoType"), Expression.Constant(protoType)));
      return (EntityTemplateMappingCollection)List(typeof(EntityTemplateMapping), "Condition", condition);
    }

    /// <summary>
    /// Метод возвращает все заказы сформированные пользователем
    /// </summary>
    public ProductOrderCollection ListProductOrders()
    {
      return (ProductOrderCollection)List(typeof(ProductOrder));
    }

    /// <summary>
    /// Метод возвращает все заказы покупателя Customer сформированные пользователем
    /// </summary>
    /// <param name="customer">Покупатель</param>
    /// <returns>Коллекция заказов</returns>
    public ProductOrderCollection ListProductOrders(Agent customer)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("Customer"), Expression.Constant(customer)));
      return (ProductOrderCollection)List(typeof(ProductOrder), "Condition", condition);
    }

    /// <summary>
    /// Метод возвращает все заказы в состоянии state, сформированные пользователем
    /// </summary>
    /// <param name="state">Статус заказа</param>
    /// <returns>Коллекция заказов</returns>
    public ProductOrderCollection ListProductOrders(string state)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("State"), Expression.Constant(state)));
      return (ProductOrderCollection)List(typeof(ProductOrder), "Condition", condition);
    }

    public ProductOrderCollection ListProductOrdersStart()
    {
      // The literal state "draft" must match the stored State value exactly.
      Condition condition = new Condition(Expression.Equal(Expression.Property("State"), Expression.Constant("draft")));
      return (ProductOrderCollection)List(typeof(ProductOrder), "Condition", condition);
    }
    public ProductOrderCollection ListProductOrdersStart(Agent customer)
    {
      Condition condition = new Condition(Expression.And(Expression.Equal(Expression.Property("State"), Expression.Constant("draft")), Expression.Equal(Expression.Property("Customer"), Expression.Constant(customer))));
      return (ProductOrderCollection)List(typeof(ProductOrder), "Condition", condition);
    }

    public ProductOrderCollection ListProductOrdersOpen()
    {
      // Orders count as open when their State is "executed" or "processing". Any other state,
      // including "draft", is excluded.
      Condition condition = new Condition(
          Expression.Or(
          Expression.Equal(Expression.Property("State"), Expression.Constant("executed")),
          Expression.Equal(Expression.Property("State"), Expression.Constant("processing"))
          )
          );
      return (ProductOrderCollection)List(typeof(ProductOrder), "Condition", condition);
    }

    /// <summary>
    /// Метод  возвращает коллекцию товарных позиций заказа
    /// </summary>
    /// <param name="productOrder">Заказ</param>
    public ProductOrderItemCollection ListProductOrderItems(ProductOrder productOrder)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("ProductOrder"), Expression.Constant(productOrder)));
      return (ProductOrderItemCollection)List(typeof(ProductOrderItem), "Condition", condition);
    }

    public WayBillItemCollection ListWayBillItems(WayBill wayBill)
    {
      Condition condition = new Condition(Expression.Equal(Expression.Property("WayBill"), Expression.Constant(wayBill)));
      return (WayBillItemCollection)List(typeof(WayBillItem), "Condition", condition);
    }

    public BillItemCollection ListBillItems(Bill bill)
    {
      return new BillItemCollection();
    }
  }
}
