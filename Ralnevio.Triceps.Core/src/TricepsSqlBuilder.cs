/*
 * Turns an EntityDescriptor's property metadata into SQL Server scripts: the table with its
 * indexes and foreign keys, three views, a replication trigger, a family of ep_<Name>_* stored
 * procedures, two ID/Uuid conversion functions, bulk import statements and the matching drop
 * statements. Each public entry point either appends text to a StringBuilder the caller supplies
 * or returns a new string. The private builders share one walk over descriptor.GetProperties(): a
 * reference property (an IEntity type) becomes a <Name>ID or <Name>Uuid column, and a scalar
 * property becomes a column of the same name. Break emits GO after each statement so every CREATE
 * starts its own batch. Tables must exist before the views that select from them, and the _S view
 * and conversion functions must exist before the procedures and views that use them.
 */
namespace Ralnevio.Triceps.Core.Entities
{
 using System;
 using System.Text;
 using System.Collections;
 using Ralnevio.Jacar.Entity;

 public sealed class TricepsSqlBuilder
 {
  /// <summary>
  /// Private, so the class is never instantiated; every usable member is static.
  /// </summary>
  private TricepsSqlBuilder()
  {
  }

  /// <summary>
  /// Returns the bulk import script for one entity, or an empty string for the entity types that
  /// ImportScript excludes.
  /// </summary>
  public static string BuildImport(EntityDescriptor descriptor)
  {
   StringBuilder sb = new StringBuilder();
   ImportScript(descriptor, sb);
   return sb.ToString();
  }

  /// <summary>
  /// Returns a script that drops every procedure, view and table that CreateSP, CreateViews and
  /// CreateStructure generate for the entity, with one GO batch per statement.
  /// </summary>
  public static string BuildDelete(EntityDescriptor descriptor)
  {
   StringBuilder sb = new StringBuilder();
   DeleteScript(descriptor, sb);
   return sb.ToString();
  }

  /// <summary>
  /// Emits one DROP CONSTRAINT for each foreign key that CreateConstraints adds. Both methods use
  /// the same property filter and the same FK_&lt;Table&gt;_&lt;Property&gt;_&lt;Type&gt; naming,
  /// so the constraint names match.
  /// </summary>
  public static string DeleteConstraints(EntityDescriptor descriptor)
  {
   StringBuilder builder = new StringBuilder();
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    // A skipped property has no column, so it has no constraint.
    if (pd.IsAttributeDefined(typeof(EntityDispositionSkipAttribute)))
     continue;
    // Only references to concrete entity types get a key; a property typed as an abstract entity
    // has no single table to reference.
    if(!typeof(IEntity).IsAssignableFrom(pd.PropertyType) || pd.PropertyType.IsAbstract) 
     continue;

    builder.AppendFormat("ALTER TABLE [{0}] DROP CONSTRAINT [FK_{0}_{1}_{2}]\r\nGO\r\n", descriptor.Name, pd.Name, pd.PropertyType.Name);

   }
   return builder.ToString();
  }
  /// <summary>
  /// Drops in the reverse of creation order: procedures first, then the views built on the table,
  /// then the table itself. The names mirror the CREATE statements in CreateSP and CreateViews,
  /// including the header-only procedure with the run of underscores.
  /// </summary>
  private static void DeleteScript(EntityDescriptor descriptor, StringBuilder sb)
  {
   sb.AppendFormat("DROP PROCEDURE ep_{0}_________\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_get\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_get_uuid\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_get_uuid_U\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_list\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_query\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_query_e\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_store\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_store_repl\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_store_repl_U\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_delete\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_list_replication\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP PROCEDURE ep_{0}_list_replication_U\r\nGO\r\n", descriptor.Name);

   sb.AppendFormat("DROP VIEW [{0}_S]\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP VIEW [{0}_U]\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP VIEW [{0}_UU]\r\nGO\r\n", descriptor.Name);
   sb.AppendFormat("DROP TABLE [{0}]\r\nGO\r\n", descriptor.Name);
  }
  /// <summary>
  /// The listed entity types get no import statement, so BuildImport returns an empty string for
  /// them. Every other type gets one INSERT ... SELECT block followed by a batch break.
  /// </summary>
  private static void ImportScript(EntityDescriptor descriptor, StringBuilder sb)
  {
   if(descriptor.Type == typeof(SecurityGroup) 
    || descriptor.Type == typeof(UserPermission) 
    || descriptor.Type == typeof(Address)
    || descriptor.Type == typeof(Contact) 
    || descriptor.Type == typeof(BankAccount) 
    || descriptor.Type == typeof(Invoice) 
    || descriptor.Type == typeof(InvoiceItem) 
    || descriptor.Type == typeof(WayBill) 
    || descriptor.Type == typeof(WayBillItem) 
    || descriptor.Type == typeof(DeliveryRequest) 
    || descriptor.Type == typeof(DeliveryRequestItem) 
    || descriptor.Type == typeof(DeliveryRequestAssociate) 
    )
    return;
   BuildImportTable(descriptor, sb);
   Break(sb);
  }

  /// <summary>
  /// Appends the replication trigger for the entity's table, so the table from CreateStructure must
  /// already exist.
  /// </summary>
  public static void CreateTriggers(EntityDescriptor descriptor, StringBuilder sb)
  {
   BuildTrigers(descriptor, sb);
  }

  /// <summary>
  /// Appends every stored procedure for the entity, each in its own batch. This is the same set
  /// that DeleteScript drops. Most reading procedures select from the &lt;Name&gt;_S view, and the
  /// _U procedures call the conversion functions, so CreateViews and CreateFunctions must run
  /// first.
  /// </summary>
  public static void CreateSP(EntityDescriptor descriptor, StringBuilder sb)
  {

   // Emits only a procedure header whose name ends in a run of underscores; DeleteScript drops it
   // by the same name.
   BuildSeparatorProcedure(descriptor, sb);
   Break(sb);

   BuildGetProcedure(descriptor, sb);
   Break(sb);

   BuildGetUuidProcedure(descriptor, sb);
   Break(sb);

   BuildGetUuidProcedure_U(descriptor, sb);
   Break(sb);

   BuildDeleteProcedure(descriptor, sb);
   Break(sb);

   BuildListProcedure(descriptor, sb);
   Break(sb);

   BuildQueryProcedure(descriptor, sb);
   Break(sb);

   BuildQueryEProcedure(descriptor, sb);
   Break(sb);

   // With replication false this builder produces ep_<Name>_store, which keeps the journal,
   // version and site logic.
   BuildStoreProcedure(descriptor, sb, false);
   Break(sb);

   // With replication true the same builder produces ep_<Name>_store_repl. It accepts auto-valued
   // columns and replication-stored columns as parameters, and it skips journaling and the site
   // checks.
   BuildStoreProcedure(descriptor, sb, true);
   Break(sb);

   BuildStoreReplProcedure_U(descriptor, sb);
   Break(sb);

   BuildReplicationListProcedure(descriptor, sb);

   Break(sb);

   BuildReplicationListProcedure_U(descriptor, sb);
   Break(sb);
  }

  /// <summary>
  /// Creates the permission-filtered _S view and the _U and _UU views. The _U view turns references
  /// into the referenced row's Uuid through joins; the _UU view does this through
  /// dbo.fn_ConvertID_UUID.
  /// </summary>
  public static void CreateViews(EntityDescriptor descriptor, StringBuilder sb)
  {
   BuildView_S(descriptor, sb);
   Break(sb);

   BuildView_U(descriptor, sb);
   Break(sb);

   BuildView_UU(descriptor, sb);
   Break(sb);

  }

  /// <summary>
  /// Creates the table and then its indexes. Foreign keys come separately from CreateConstraints,
  /// which needs the referenced tables to exist.
  /// </summary>
  public static void CreateStructure(EntityDescriptor descriptor, StringBuilder sb)
  {
   BuildTable(descriptor, sb);
   Break(sb);

   BuildIndicies(descriptor, sb);
  }

  /// <summary>
  /// Builds an INSERT/UPDATE trigger that maintains Version and ReplModified. Sessions in
  /// replication_package change nothing, replication_download clears ReplModified, and
  /// replication_upload copies DBVersion into Version and clears ReplModified. Any other session
  /// copies DBVersion into Version, and it sets ReplModified to 1 only when one of the tested
  /// columns was in the statement.
  /// </summary>
  private static void BuildTrigers(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("\r\nCREATE TRIGGER [tr_{0}_ForReplication] ON [{0}]\r\n  FOR INSERT, UPDATE\r\nAS", descriptor.Name);

   builder.AppendFormat("\r\nSET NOCOUNT ON\r\nIF IS_MEMBER ('replication_package') <> 1\r\nBEGIN\r\nIF IS_MEMBER ('replication_download') = 1\r\nBEGIN\r\n\t\tUPDATE [{0}] SET [ReplModified] = 0 WHERE [{0}].[{0}ID] IN (SELECT DISTINCT [{0}ID] FROM INSERTED)\r\nEND ELSE BEGIN\r\n\tIF IS_MEMBER ('replication_upload') = 1\r\n\tBEGIN\r\n\t\tUPDATE [{0}] SET [{0}].[Version] = [{0}].[DBVersion], [ReplModified] = 0 WHERE [{0}].[{0}ID] IN (SELECT DISTINCT [{0}ID] FROM INSERTED)\r\n\tEND ELSE BEGIN", descriptor.Name);

   // The IF condition is an OR of UPDATE(column) tests over every stored property, and reference
   // properties are tested on their <Name>ID column.
   builder.Append("\r\nIF ");
   bool first = true;
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (pd.IsAttributeDefined(typeof(EntityDispositionSkipAttribute)))
     continue;
    // A property whose first replication attribute has direction None is left out, so changing
    // only such columns does not mark the row for replication.
    if (pd.IsAttributeDefined(typeof(EntityPropertyReplicationAttribute)))
    {
     EntityPropertyReplicationAttribute[] replicationAttributes = (EntityPropertyReplicationAttribute[])pd.GetAttributes(typeof(EntityPropertyReplicationAttribute));
     ReplicationDirection direction = replicationAttributes[0].Direction;
     if(direction == ReplicationDirection.None)
      continue;
    }
    // The separator goes before every term except the first, giving UPDATE([A]) OR UPDATE([BID])
    // for a scalar A and a reference B.
    if (!first)
     builder.AppendFormat(" OR ");

    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
     builder.AppendFormat("UPDATE([{0}ID])", pd.Name);
    else
     builder.AppendFormat("UPDATE([{0}])", pd.Name);

    first = false;
   }


   builder.Append("\r\nBEGIN");
   // Both branches copy DBVersion, the table's timestamp column, into Version. Only the branch
   // taken when a tested column changed also sets ReplModified = 1, which is what
   // ep_<Name>_list_replication selects on.
   builder.AppendFormat("\r\n\t\t\tUPDATE [{0}] SET [{0}].[Version] = [{0}].[DBVersion], [ReplModified] = 1 WHERE [{0}].[{0}ID] IN (SELECT DISTINCT [{0}ID] FROM INSERTED)\r\n\t\tEND\r\n\t\tELSE BEGIN\r\n\t\t\tUPDATE [{0}] SET [{0}].[Version] = [{0}].[DBVersion] WHERE [{0}].[{0}ID] IN (SELECT DISTINCT [{0}ID] FROM INSERTED)\r\n\t\tEND\r\n\tEND\r\nEND\r\nEND\r\n", descriptor.Name);
   Break(builder);

   builder.Append("SET NOCOUNT OFF\r\n");
   Break(builder);
  }

  /// <summary>
  /// GO ends the batch, because SQL Server needs each CREATE PROCEDURE, VIEW, TRIGGER or FUNCTION
  /// to start its own batch. The dashed line is a T-SQL comment that only separates sections.
  /// </summary>
  private static void Break(StringBuilder sb)
  {
   sb.Append("GO\r\n");
   sb.Append("---------------------------------------------\r\n");
  }

  /// <summary>
  /// Returns the first EntityDispositionTargetAttribute's StorageName, or "Triceps" when the entity
  /// has none.
  /// </summary>
  private string GetStorageName(EntityDescriptor descriptor)
  {
   if(!descriptor.IsAttributeDefined(typeof(EntityDispositionTargetAttribute)))
    return "Triceps";
   EntityDispositionTargetAttribute[] curStorage = (EntityDispositionTargetAttribute[])descriptor.GetAttributes(typeof(EntityDispositionTargetAttribute));
   return curStorage[0].StorageName;
  }

  /// <summary>
  /// Every table gets an index on PackageUuid. Each reference property is indexed on its
  /// &lt;Name&gt;ID column without condition, while a scalar property is indexed only when it
  /// carries EntityDispositionIndexAttribute.
  /// </summary>
  private static void BuildIndicies(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE INDEX [IX_PackageUuid] ON [dbo].[{0}]([PackageUuid]) ON [PRIMARY]\r\n", descriptor.Name);
   Break(builder);

   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (pd.IsAttributeDefined(typeof(EntityDispositionSkipAttribute)))
     continue;
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
    {
     builder.AppendFormat("CREATE INDEX [IX_{1}] ON [dbo].[{0}]([{1}ID]) ON [PRIMARY]\r\n", descriptor.Name, pd.Name);
     Break(builder);
    }
    else if (pd.IsAttributeDefined(typeof(EntityDispositionIndexAttribute)))
    {
     builder.AppendFormat("CREATE INDEX [IX_{1}] ON [dbo].[{0}]([{1}]) ON [PRIMARY]\r\n", descriptor.Name, pd.Name);
     Break(builder);
    }
   }

  }

  /// <summary>
  /// Adds FK_&lt;Table&gt;_&lt;Property&gt;_&lt;Type&gt; foreign keys from each &lt;Property&gt;ID
  /// column to the referenced table's &lt;Type&gt;ID primary key. The referenced tables must
  /// already exist, and DeleteConstraints removes the same set.
  /// </summary>
  public static void CreateConstraints(EntityDescriptor descriptor, StringBuilder builder)
  {
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (pd.IsAttributeDefined(typeof(EntityDispositionSkipAttribute)))
     continue;
    if(!typeof(IEntity).IsAssignableFrom(pd.PropertyType) || pd.PropertyType.IsAbstract) 
     continue;

    builder.AppendFormat("ALTER TABLE [{0}] ADD CONSTRAINT [FK_{0}_{1}_{2}] FOREIGN KEY ([{1}ID]) REFERENCES [{2}] ([{2}ID])\r\nGO\r\n", descriptor.Name, pd.Name, pd.PropertyType.Name);

   }
  }

  /// <summary>
  /// The column list and the join clauses come from one BuildSelect_U call. Columns go into
  /// builder, while the joins they need collect in a separate builder that is emitted only after
  /// FROM.
  /// </summary>
  private static void BuildView_U(EntityDescriptor descriptor, StringBuilder builder)
  {
   StringBuilder join = new StringBuilder();

   builder.AppendFormat("CREATE VIEW {0}_U AS\r\n", descriptor.Name);
   BuildSelect_U(builder, join, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}] [{0}] \r\n{1}\r\n", descriptor.Name, join.ToString());
  }

  
  /// <summary>
  /// Has the same columns as _U, but references are converted with dbo.fn_ConvertID_UUID in the
  /// select list, so no joins are needed.
  /// </summary>
  private static void BuildView_UU(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE VIEW {0}_UU AS\r\n", descriptor.Name);
   BuildSelect_UU(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}] [{0}] \r\n", descriptor.Name);
  }

  /// <summary>
  /// Builds the view that ordinary readers go through. The session's context_info is read as a
  /// 4-byte integer user ID and joined against UserPermission, which limits rows to security groups
  /// the user can read. Chosen columns can also be blanked row by row.
  /// </summary>
  private static void BuildView_S(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE VIEW {0}_S AS\r\n", descriptor.Name);
   builder.AppendFormat("  SELECT [{0}].{0}ID, [{0}].Version\r\n", descriptor.Name);
   ArrayList skip = new ArrayList();
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if( Skip(pd) )
     continue;

    // A column is masked when the entity has a companion property named <Name>_S and the column
    // carries EntityDispositionSkipStoreAttribute. For example, Price with a Price_S property
    // yields case when [up_Price].[Enabled] is not null then [Entity].[Price] else null end, and
    // the permission join uses the [Price_SID] column.
    EntityPropertyDescriptor skip_rule = descriptor.GetProperty(pd.Name + "_S");
    EntityDispositionSkipStoreAttribute[] att = (EntityDispositionSkipStoreAttribute[])pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));

    if (skip_rule != null && att.Length != 0)
    {
     // Masked properties are remembered so that a matching LEFT JOIN aliased up_<Name> can be
     // added after FROM.
     skip.Add(pd);
     if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
      builder.AppendFormat("     , (case when [up_{0}].[Enabled] is not null then [{1}].[{0}ID] else null end) [{0}ID]\r\n", pd.Name, descriptor.Name);
     else
      builder.AppendFormat("     , (case when [up_{0}].[Enabled] is not null then [{1}].[{0}] else null end) [{0}]\r\n", pd.Name, descriptor.Name);
    }
    else
    {
     if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
      builder.AppendFormat("     , [{1}].[{0}ID]\r\n", pd.Name, descriptor.Name);
     else
      builder.AppendFormat("     , [{1}].[{0}]\r\n", pd.Name, descriptor.Name);
    }
   }
   builder.AppendFormat("\r\n  FROM [{0}] [{0}]\r\n", descriptor.Name);
   // sysprocesses is filtered to @@SPID, so cu is the current session's row. Its ID is the first
   // four bytes of context_info cast to int, with 0 turned into NULL so it matches no user.
   builder.AppendFormat("  INNER JOIN (SELECT DISTINCT spid, case cast(cast(context_info as varbinary(4)) as int) when 0 then null else cast(cast(context_info as varbinary(4)) as int) end as ID FROM master.dbo.sysprocesses) cu on cu.SPID = @@SPID\r\n");
   // For SecurityGroup and UserPermission themselves, the permission join is a LEFT JOIN. A row is
   // kept when a permission exists or the current user's UserClass is 5. UserPermission rows are
   // further limited to the user's own rows, under the same UserClass exception.
   if (descriptor.Type == typeof(SecurityGroup) || descriptor.Type == typeof(UserPermission))
   {
    builder.AppendFormat("  LEFT JOIN [UserPermission] [up] on [up].[Enabled] = 1 and [up].[SecurityGroupID] = [{0}].[SecurityGroupID] and [up].[UserID] = cu.ID and [up].[CanRead] = 1 and ([up].[Deleted] is null or [up].[Deleted] = 0) \r\n", descriptor.Name);
    builder.AppendFormat("  INNER JOIN [User] [CurUser] on cu.ID = CurUser.UserID and ([up].[Enabled] = 1 or [CurUser].UserClass = 5)\r\n");
    if (descriptor.Type == typeof(UserPermission))
    {
     builder.AppendFormat("    WHERE ([UserPermission].[UserID] = cu.ID or [CurUser].UserClass = 5)\r\n");
    }
   }
   else
   {
    // Other entities are filtered only when they have a SecurityGroup property and implement
    // ISecureEntity. The INNER JOIN then drops rows whose group the user cannot read.
    if (descriptor.GetProperty("SecurityGroup") != null  && typeof(ISecureEntity).IsAssignableFrom(descriptor.Type))
    {
     builder.AppendFormat("  INNER JOIN [UserPermission] [up] on [up].[Enabled] = 1 and [up].[SecurityGroupID] = [{0}].[SecurityGroupID] and [up].[UserID] = cu.ID and [up].[CanRead] = 1 and ([up].[Deleted] is null or [up].[Deleted] = 0)\r\n", descriptor.Name);
    }
    // The masked-column joins are added only in this branch.
    foreach (EntityPropertyDescriptor pd in skip)
    {
     builder.AppendFormat("  LEFT JOIN [UserPermission] [up_{1}] on [up_{1}].[Enabled] = 1 and [up_{1}].[SecurityGroupID] = [{0}].[{1}_SID] and [up_{1}].[UserID] = cu.ID and [up_{1}].[CanRead] = 1 and ([up_{1}].[Deleted] is null or [up_{1}].[Deleted] = 0)\r\n", descriptor.Name, pd.Name);
    }
   }
   // Soft-deleted rows are hidden. For UserPermission a WHERE has already been emitted, so the
   // filter is added with AND; for every other type it is the first WHERE.
   if (descriptor.Type.IsDefined(typeof(EntityDispositionSoftDeleteAttribute), true))
   {
    if (descriptor.Type == typeof(UserPermission))
     builder.AppendFormat("\r\n  AND ([{0}].[Deleted] is null OR [{0}].[Deleted] = 0)\r\n", descriptor.Name);
    else
     builder.AppendFormat("\r\n  WHERE ([{0}].[Deleted] is null OR [{0}].[Deleted] = 0)\r\n", descriptor.Name);
   }
  }

  /// <summary>
  /// Fixed bookkeeping columns come first, then one column per stored property, then the clustered
  /// primary key on &lt;Name&gt;ID. The ID column's type follows EntityID.UnderlyingType: int
  /// becomes IDENTITY(1,1), and Guid becomes uniqueidentifier with no default.
  /// </summary>
  private static void BuildTable(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE TABLE [{0}] (\r\n", descriptor.Name);
   if(EntityID.UnderlyingType == typeof(int))
    builder.AppendFormat("       [{0}ID] [int] IDENTITY (1,1) NOT NULL\r\n", descriptor.Name);
   if (EntityID.UnderlyingType == typeof(Guid))
    builder.AppendFormat("       [{0}ID] [uniqueidentifier] NOT NULL\r\n", descriptor.Name);
   // Only soft-delete entities get the Deleted flag that the _S view and the delete procedure use.
   if (descriptor.Type.IsDefined(typeof(EntityDispositionSoftDeleteAttribute), true))
    builder.AppendFormat("     , [Deleted] tinyint NULL\r\n");
   
   builder.AppendFormat("     , [Version] bigint NULL\r\n");
   // DBVersion is a SQL Server timestamp that the server changes on every write; the trigger
   // copies it into Version.
   builder.AppendFormat("     , [DBVersion] [timestamp] NOT NULL\r\n");
   builder.AppendFormat("     , [PackageVersion] bigint NULL\r\n");
   builder.AppendFormat("     , [PackageUuid] [uniqueidentifier] NULL\r\n");
   builder.AppendFormat("     , [PackageDeleted] tinyint NULL\r\n");
   // Only SiteReplicationInfo gets the two extra package-tracking columns.
   if (descriptor.Type == typeof(SiteReplicationInfo))
   {
    builder.AppendFormat("     , [PackageInProcess] [uniqueidentifier] NULL\r\n");
    builder.AppendFormat("     , [UploadPackageInProcess] [uniqueidentifier] NULL\r\n");
   }
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (pd.IsAttributeDefined(typeof(EntityDispositionSkipAttribute)))
     continue;

    string propertyName = pd.Name;
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
     propertyName += "ID";

    // Every column after the ID starts with ", ", so the list stays valid however many properties
    // are skipped.
    builder.AppendFormat("     , [{0}] {1}", propertyName, SqlType(pd));
    // Only the first EntityDispositionNullAttribute counts. With none the column is NULL, and with
    // Nullable false it becomes NOT NULL.
    foreach (EntityDispositionNullAttribute nullDescriptor in pd.GetAttributes(typeof(EntityDispositionNullAttribute)))
    {
     if (!nullDescriptor.Nullable)
      builder.AppendFormat(" NOT ");
     break;
    }
    builder.AppendFormat(" NULL ");

    // Only the first EntityDispositionDefaultAttribute is used. Its Value goes in as written as
    // the default expression of a constraint named DF_<Table>_<Column>.
    foreach (EntityDispositionDefaultAttribute curDefault in pd.GetAttributes(typeof(EntityDispositionDefaultAttribute)))
    {
     builder.AppendFormat("CONSTRAINT [DF_{0}_{1}] DEFAULT ({2})", descriptor.Name, propertyName, curDefault.Value);
     break;
    }
    builder.AppendFormat("\r\n");

    // A unique index attribute becomes an inline UNIQUE NONCLUSTERED constraint named
    // IX_<Table>_<Column>.
    if (pd.IsAttributeDefined(typeof(EntityDispositionIndexAttribute)))
    {
     bool unique = ((EntityDispositionIndexAttribute)pd.GetAttributes(typeof(EntityDispositionIndexAttribute))[0]).Unique;
     if (unique)
     {
      builder.AppendFormat("CONSTRAINT [IX_{0}_{1}] UNIQUE NONCLUSTERED ( {1} )  ON [PRIMARY] ", descriptor.Name, propertyName);
      builder.AppendFormat("\r\n");
     }
    }
   }
   builder.AppendFormat(", CONSTRAINT [PK_{0}] PRIMARY KEY CLUSTERED ([{0}ID])\r\n", descriptor.Name);
   builder.AppendFormat(") ON [PRIMARY]\r\n");
  }

  private static void BuildSeparatorProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_________ AS\r\n", descriptor.Name);
  }
  /// <summary>
  /// Replication role members read the base table, which includes rows the _S view would hide.
  /// Everyone else reads through &lt;Name&gt;_S and so sees only permitted, non-deleted rows with
  /// masked columns. The result starts with ID and Version, followed by each stored property.
  /// </summary>
  private static void BuildGetProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_get (@{0}Id {1}) AS\r\n", descriptor.Name, SqlType(typeof(EntityID), null));
   builder.AppendFormat("\r\n  IF IS_MEMBER('replication_distributor') = 1 OR IS_MEMBER('replication_upload') = 1 OR IS_MEMBER('replication_download') = 1 \r\n");
   builder.AppendFormat("\r\n  BEGIN \r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}] [{0}]\r\n", descriptor.Name);
   builder.AppendFormat("WHERE [{0}].[{0}Id] = @{0}Id\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n  END ELSE \r\n");
   builder.AppendFormat("\r\n  BEGIN \r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}_S] [{0}]\r\n", descriptor.Name);
   builder.AppendFormat("WHERE [{0}].[{0}Id] = @{0}Id\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n  END \r\n");
  }

  /// <summary>
  /// Uses the same two-way split as the get procedure, but finds the row by its Uuid column, so the
  /// table needs a Uuid column.
  /// </summary>
  private static void BuildGetUuidProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_get_uuid (@Uuid {1}) AS\r\n", descriptor.Name, SqlType(typeof(Guid), null));
   builder.AppendFormat("\r\n  IF IS_MEMBER('replication_distributor') = 1 OR IS_MEMBER('replication_upload') = 1 OR IS_MEMBER('replication_download') = 1 \r\n");
   builder.AppendFormat("\r\n  BEGIN \r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}] [{0}]\r\n", descriptor.Name);
   builder.AppendFormat("WHERE [{0}].[Uuid] = @Uuid\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n  END ELSE \r\n");
   builder.AppendFormat("\r\n  BEGIN \r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}_S] [{0}]\r\n", descriptor.Name);
   builder.AppendFormat("WHERE [{0}].[Uuid] = @Uuid\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n  END \r\n");
  }

  /// <summary>
  /// Returns the row in the _U shape, where references are Uuids. Each branch calls BuildSelect_U
  /// with its own join builder, because each call appends a fresh set of joins and one shared
  /// builder would repeat them in the second branch.
  /// </summary>
  private static void BuildGetUuidProcedure_U(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_get_uuid_U (@Uuid {1}) AS\r\n", descriptor.Name, SqlType(typeof(Guid), null));
   builder.AppendFormat("\r\n  IF IS_MEMBER('replication_distributor') = 1 OR IS_MEMBER('replication_upload') = 1 OR IS_MEMBER('replication_download') = 1 \r\n");
   builder.AppendFormat("\r\n  BEGIN \r\n");
   StringBuilder join = new StringBuilder();
   BuildSelect_U(builder, join, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}] [{0}]\r\n", descriptor.Name);
   builder.AppendFormat("\r\n  {0}", join.ToString());
   builder.AppendFormat("WHERE [{0}].[Uuid] = @Uuid\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n  END ELSE \r\n");
   builder.AppendFormat("\r\n  BEGIN \r\n");
   StringBuilder join2 = new StringBuilder();
   BuildSelect_U(builder, join2, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}_S] [{0}]\r\n", descriptor.Name);
   builder.AppendFormat("\r\n  {0}", join2.ToString());
   builder.AppendFormat("WHERE [{0}].[Uuid] = @Uuid\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n  END \r\n");
  }

  /// <summary>
  /// A soft-delete entity is flagged Deleted = 1 and marked ReplModified, so
  /// ep_&lt;Name&gt;_list_replication picks up the deletion. Any other entity's row is deleted
  /// outright.
  /// </summary>
  private static void BuildDeleteProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_delete (@{0}ID {1}) AS\r\n", descriptor.Name, SqlType(typeof(EntityID), null));
   if (descriptor.Type.IsDefined(typeof(EntityDispositionSoftDeleteAttribute), true))
   {
    builder.AppendFormat("  UPDATE [{0}] SET Deleted = 1, ReplModified = 1 \r\n", descriptor.Name);
    builder.AppendFormat("  WHERE [{0}ID] = @{0}ID\r\n", descriptor.Name);
   }
   else
   {
    builder.AppendFormat("  DELETE \r\n");
    builder.AppendFormat("  FROM [{0}] WHERE [{0}Id] = @{0}Id\r\n", descriptor.Name);
   }
  }

  private static void BuildListProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_list @DBVersion int = 0 AS\r\n", descriptor.Name);
   builder.Append("if @DBVersion = -1\r\nbegin\r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}_S] [{0}]\r\n", descriptor.Name);
   builder.AppendFormat("WHERE [Version] >=(SELECT MAX(Version) FROM [{0}_S])\r\n", descriptor.Name);
   builder.Append("end else if @DBVersion = 0\r\nbegin\r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}_S] [{0}]\r\n", descriptor.Name);
   builder.Append("end else begin\r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}_S] [{0}]\r\n", descriptor.Name);
   builder.Append("WHERE [Version] >=@DBVersion\r\n");
   builder.Append("end\r\n");
  }

  /// <summary>
  /// Copies all rows of the same-named table in the Triceps1 database into this one, keeping their
  /// IDs. IDENTITY_INSERT is switched on around the INSERT so that explicit &lt;Name&gt;ID values
  /// are accepted.
  /// </summary>
  private static void BuildImportTable(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("SET IDENTITY_INSERT [{0}] ON\r\n", descriptor.Name);

   builder.AppendFormat("INSERT INTO [{0}] ([{0}ID]\r\n", descriptor.Name);
   BuildProperties(descriptor, builder, "     , [{0}]\r\n", false);
   builder.AppendFormat(")\r\n");

   builder.AppendFormat("  SELECT [{0}ID] \r\n", descriptor.Name);
   // The SELECT list comes from the same property walk as the INSERT column list, so the positions
   // match. It is built separately so that some source columns can be swapped, by text
   // replacement, for fixed values or lookups.
   StringBuilder sb = new StringBuilder();
   BuildProperties(descriptor, sb, "     , [{0}]\r\n", false);
   // SecurityGroupID is loaded as the constant 1 for every entity that has it.
   sb.Replace("[SecurityGroupID]", "1");
   // For Site, DefaultCustomerID is filled from the source DefaultSaleAgentID and
   // DefaultSecurityGroupID becomes 1. The earlier bracketed search does not touch
   // [DefaultSecurityGroupID], because "Default" stands between the bracket and SecurityGroupID.
   if (descriptor.Type == typeof(Site))
   {
    sb.Replace("[DefaultCustomerID]", "[DefaultSaleAgentID]");
    sb.Replace("[DefaultSecurityGroupID]", "1");
   }
   // Seller and receiver IDs come from a subquery that looks up an Agent by a fixed name.
   if (descriptor.Type == typeof(Sale) || descriptor.Type == typeof(SaleReturn))
    sb.Replace("[SellerID]", "(select AgentID from Agent where Name = 'вв')");
   if (descriptor.Type == typeof(Supply))
    sb.Replace("[ReceiverID]", "(select AgentID from Agent where Name = 'вв')");
   builder.Append(sb);

   builder.AppendFormat("\r\n  FROM [Triceps1]..[{0}]\r\n", descriptor.Name);
   builder.AppendFormat("SET IDENTITY_INSERT [{0}] OFF\r\n", descriptor.Name);
  }
  private static void BuildQueryProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_query @Condition varchar(7000), @Replicator int = 0 AS\r\n", descriptor.Name);
   builder.AppendFormat("  declare @sql varchar(8000)\r\n");
   builder.AppendFormat("  set @sql = '\r\n");
   // The select list sits inside a quoted string literal here, so it is emitted as text for @sql
   // and not as a statement.
   BuildSelect(builder, descriptor);
   builder.AppendFormat("  '\r\n");
   builder.AppendFormat("  IF @Replicator = 1 OR IS_MEMBER('replication_distributor') = 1 OR IS_MEMBER('replication_upload') = 1 OR IS_MEMBER('replication_download') = 1 \r\n ");
   builder.AppendFormat("  BEGIN\r\n");
   builder.AppendFormat("     set @sql = @sql + '");
   builder.AppendFormat("  FROM [{0}] [{0}]' \r\n", descriptor.Name);
   builder.AppendFormat("  END\r\n");
   builder.AppendFormat("  ELSE\r\n");
   builder.AppendFormat("  BEGIN\r\n");
   builder.AppendFormat("     set @sql = @sql + '");
   builder.AppendFormat("  FROM [{0}_S] [{0}]' \r\n", descriptor.Name);
   builder.AppendFormat("  END\r\n");

   // Conditions start from the root path, so top-level properties resolve against the table alias
   // <Name>.
   EntityPropertyPath path = new EntityPropertyPath(descriptor);
   BuildConditions(path, descriptor, builder, descriptor.Name);
   builder.AppendFormat("\r\n");
   // ' where ' is added only when a condition was passed, so an empty @Condition returns every row
   // visible from the chosen source.
   builder.AppendFormat("  set @sql = @sql + case when len(@Condition) > 0 then ' where ' else '' end\r\n");
   builder.AppendFormat("  exec(@sql + @Condition)\r\n");
  }

  private static void BuildQueryEProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_query_e @Condition varchar(7000) AS\r\n", descriptor.Name);
   builder.AppendFormat("  declare @sql varchar(8000)\r\n");
   builder.AppendFormat("  set @sql = '\r\n");
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\tFROM [{0}_S] [{0}]", descriptor.Name);
   builder.AppendFormat("  '\r\n");
   builder.AppendFormat("  exec(@sql + @Condition)\r\n");
  }

  private static void BuildConditions(EntityPropertyPath path, EntityDescriptor descriptor, StringBuilder builder, string tableName)
  {

   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (pd.IsAttributeDefined(typeof(EntityDispositionSkipAttribute)))
     continue;
    EntityPropertyPath currentPath = new EntityPropertyPath(path, pd);
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
    {
     EntityDescriptor nested = pd.PropertyTypeDescriptor;
     builder.AppendFormat("  set @condition = replace(@condition, '${0}$', '[{2}].[{1}ID]')\r\n", currentPath.Path, pd.Name, tableName);
     // Joins and recursion stop once the path reaches three properties, which keeps the nesting
     // finite when references form a cycle. A reference at that depth still gets its $path$
     // replacement, but its own properties do not.
     if (currentPath.PropertyPath.Count < 3)
     {
      builder.AppendFormat("\r\n");
      builder.AppendFormat("  IF (charindex('${0}.', @Condition) > 0)\r\n", currentPath.Path);
      builder.AppendFormat("  BEGIN\r\n");
      string nestedTableName = string.Format("{0}", currentPath.Path);
      string tableNameParent = path.Path;
      // At the root the path text is empty, so the root entity's name serves as the alias of the
      // parent table in the join condition.
      if( tableNameParent.Length == 0)
       tableNameParent = path.RootDescriptor.Name;

      builder.AppendFormat("      set @sql = @sql + ' left outer join [{0}_S] [{1}] on [{1}].[{0}ID] = [{2}].[{3}ID] '\r\n", nested.Name, nestedTableName, tableNameParent, pd.Name);
      BuildConditions(currentPath, nested, builder, nestedTableName);
      builder.AppendFormat("  END\r\n");
      builder.AppendFormat("\r\n");
     }
    }
    else
    {
     builder.AppendFormat("  set @condition = replace(@condition, '${0}$', '[{2}].[{1}]')\r\n", currentPath.Path, pd.Name, tableName);
    }
   }

  }

  /// <summary>
  /// Returns base-table rows that the trigger or the delete procedure flagged ReplModified = 1, in
  /// the same column shape as the get procedures.
  /// </summary>
  private static void BuildReplicationListProcedure(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_list_replication AS\r\n", descriptor.Name);
   BuildSelect(builder, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}] [{0}] WHERE [{0}].[ReplModified] = 1\r\n", descriptor.Name);
  }
  /// <summary>
  /// Makes the same selection as ep_&lt;Name&gt;_list_replication but in the _U shape, with the
  /// joins gathered by BuildSelect_U placed after FROM.
  /// </summary>
  private static void BuildReplicationListProcedure_U(EntityDescriptor descriptor, StringBuilder builder)
  {
   StringBuilder join = new StringBuilder();
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_list_replication_U AS\r\n", descriptor.Name);
   BuildSelect_U(builder, join, descriptor);
   builder.AppendFormat("\r\n  FROM [{0}] [{0}] \r\n{1} WHERE [{0}].[ReplModified] = 1\r\n", descriptor.Name, join.ToString());

  }

  /// <summary>
  /// Columns are qualified by the entity name through placeholder {4}, which BuildProperties fills
  /// with descriptor.Name. For example, a reference property Customer on Sale gives
  /// [Sale].[CustomerID]. ID is aliased to [ID] and Version is cast to bigint.
  /// </summary>
  private static void BuildSelect(StringBuilder builder, EntityDescriptor descriptor)
  {
   builder.AppendFormat("  SELECT [{0}].{0}ID as [ID], cast([{0}].Version as bigint) as Version\r\n", descriptor.Name);
   BuildProperties(descriptor, builder, "     , [{4}].[{0}]\r\n", false);
  }
  /// <summary>
  /// The _U shape has no numeric ID column, and references appear as &lt;Name&gt;Uuid values.
  /// </summary>
  private static void BuildSelect_U(StringBuilder builder, StringBuilder join, EntityDescriptor descriptor)
  {
   builder.AppendFormat("  SELECT cast([{0}].Version as bigint) as Version\r\n", descriptor.Name);
   BuildProperties_U(descriptor, builder, join, "     , [{4}].[{0}]\r\n", false);
  }
  private static void BuildSelect_UU(StringBuilder builder, EntityDescriptor descriptor)
  {
   builder.AppendFormat("  SELECT cast([{0}].Version as bigint) as Version\r\n", descriptor.Name);
   BuildProperties_UU(descriptor, builder, "     , [{4}].[{0}]\r\n", false);
  }
  private static void BuildStoreProcedure(EntityDescriptor descriptor, StringBuilder builder, bool replication)
  {
   // Journaling is on when EntityJournalAttribute is present. If the type also has
   // EntityReplicationAttribute, a single such attribute with Replicated false turns journaling
   // off; otherwise the first journal attribute's Journal flag decides. Without a replication
   // attribute, the Journal flag is not checked.
   bool journal = descriptor.Type.IsDefined(typeof(EntityJournalAttribute), true);
   if (journal && descriptor.Type.IsDefined(typeof(EntityReplicationAttribute), true))
   {
    var replication_attributes = descriptor.GetAttributes(typeof(EntityReplicationAttribute));
    if (replication_attributes.Length == 1 && ((EntityReplicationAttribute)replication_attributes[0]).Replicated == false)
     journal = false;
    if (journal)
    {
     var journal_attributes = descriptor.GetAttributes(typeof(EntityJournalAttribute), true);
     journal = journal && journal_attributes.Length > 0 && ((EntityJournalAttribute)journal_attributes[0]).Journal;
    }
   }
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_store{1}\r\n", descriptor.Name, replication ? "_repl" : "");
   builder.AppendFormat("  (\r\n");
   builder.AppendFormat("      @ID {0}\r\n", SqlType(typeof(EntityID), null));
   builder.AppendFormat("    , @Version bigint\r\n");
   BuildStoreParameters(descriptor, builder, "     , @{0} {2}\r\n", false, replication);
   builder.AppendFormat("  ) AS\r\n\r\n");
   // The savepoint name is the entity name with two fixed substrings shortened, so
   // ProductOrderLine becomes ts_POLine. SQL Server limits transaction and savepoint names to 32
   // characters.
   string short_name = descriptor.Name.Replace("ProductOrder", "PO").Replace("Quantity", "WQ");
   // Inside an outer transaction only a savepoint is taken, so a failure rolls back this
   // procedure's work without ending the caller's transaction. The commit at the end runs only
   // when this procedure began the transaction.
   builder.AppendFormat("\r\n  \tdeclare @trancount int, @InTransaction bit\r\n\tSET @trancount = @@trancount\r\n\tdeclare @ErrorMessage varchar(255)\r\n\r\n\tIF @trancount > 0\r\n\t\tSAVE TRAN ts_{0}\r\n\tELSE\r\n\t\tBEGIN TRAN ts_{0}\r\n\tSET TRANSACTION ISOLATION LEVEL REPEATABLE READ\r\n\tSET @InTransaction = 1\r\n", short_name);
   builder.AppendFormat("  declare @str varchar(500), @oldVersion bigint\r\n");
   builder.AppendFormat("  if (@ID is null)\r\n");
   builder.AppendFormat("  begin\r\n");
   builder.AppendFormat("    INSERT INTO [{0}] \r\n", descriptor.Name);
   builder.AppendFormat("    ( \r\n");
   // Both lists come from BuildStoreValues with insert true: first the column names, then the
   // matching values, so their order always agrees.
   BuildStoreValues(descriptor, builder, "     {3}[{0}]\r\n", true, true, replication);
   builder.AppendFormat("    ) \r\n");
   builder.AppendFormat("    SELECT \r\n");
   BuildStoreValues(descriptor, builder, "     {3}{1}\r\n", true, true, replication);
   builder.AppendFormat("\r\n    IF @@ERROR <> 0 \r\n\tBEGIN\r\n\t\tSET @ErrorMessage = 'ep_{0}_store|CannotInsert'\r\n\t\tgoto error\r\n\tEND\r\n", descriptor.Name);
   // SCOPE_IDENTITY returns the identity created by this INSERT, not one created inside a trigger.
   // @ID then feeds the journal call and the returned row.
   builder.AppendFormat("    SET @ID = SCOPE_IDENTITY()\r\n");
   if (!replication && journal)
    builder.AppendFormat("    exec sp_Journal 0, '{0}', @ID, 'ep_{0}_store|Created'\r\n",
     descriptor.Name);
   if (!replication)
   {
    // For DeliveryItem, inserting an item moves its DeliveryRequest from 'packed' to 'assigned'.
    // This relies on the procedure having a @DeliveryRequestID parameter, which comes from a
    // DeliveryRequest reference property.
    if (descriptor.Type == typeof(DeliveryItem))
     InsertDeliveryRequestScript(builder);
   }
   BuildStoreReturn(builder, descriptor, true);
   builder.AppendFormat("  end else\r\n");
   builder.AppendFormat("  begin\r\n");
   // Only the non-replication variant runs these checks: the version check and, for workflow
   // entities, a check that the row belongs to the current site.
   if (!replication)
   {
    BuildVersionCheck(builder, descriptor);

    if (typeof(EntityWorkflowBase).IsAssignableFrom(descriptor.Type))
    {
     // Each NoSiteStateAttribute adds one state, and the states are joined with commas; closed and
     // archived give "closed,archived", which BuildSiteCheck splits again.
     if (descriptor.IsAttributeDefined(typeof(NoSiteStateAttribute)))
     {
      Attribute[] attributes = descriptor.GetAttributes(typeof(NoSiteStateAttribute));
      string noSiteStates = "";
      foreach (NoSiteStateAttribute attr in attributes)
       noSiteStates += string.Format("{0}{1}", noSiteStates.Length == 0 ? "" : ",", attr.NoSiteState);
      BuildSiteCheck(descriptor, builder, noSiteStates);
     }
     else
      BuildSiteCheck(descriptor, builder);
    }
   }
   builder.AppendFormat("    UPDATE [{0}] SET\r\n", descriptor.Name);
   // With insert false, create-only auto columns are left out, so they keep the value set on
   // insert.
   BuildStoreValues(descriptor, builder, "     {3}[{0}] = {1}\r\n", true, false, replication);
   builder.AppendFormat("    WHERE [{0}Id] = @ID\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n    IF @@ERROR <> 0 \r\n\tBEGIN\r\n\t\tSET @ErrorMessage = 'ep_{0}_store|CannotUpdate'\r\n\t\tgoto error\r\n\tEND\r\n", descriptor.Name);
   BuildStoreReturn(builder, descriptor, false);
   if (!replication && journal)
    builder.AppendFormat("    exec sp_Journal 0, '{0}', @ID, 'ep_{0}_store|Changed'\r\n", descriptor.Name);
   builder.AppendFormat("\tend\r\n");
   // Ends the success path: commit only if this procedure opened the transaction, clear
   // @InTransaction and return. The code after the error label runs only when reached through
   // goto.
   builder.AppendFormat("\r\n    IF @trancount = 0\r\n\t\tCOMMIT TRAN ts_{0}\r\n\tSET @InTransaction = 0\r\n\treturn\r\n\t\r\nerror:\r\n\tIF isnull(@InTransaction, 0) = 1 \r\n\t\tROLLBACK TRAN ts_{0}\r\n", short_name);
   // Failures are journaled with the error message only in the non-replication variant with
   // journaling on.
   if (!replication && journal)
   {
    builder.AppendFormat("\texec sp_Journal 1, '{0}', @ID, @ErrorMessage\r\n", descriptor.Name);
   }
   builder.AppendFormat("\traiserror 50000 @ErrorMessage\r\n");

  }
  private static void BuildStoreReplProcedure_U(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("CREATE PROCEDURE ep_{0}_store_repl_U\r\n", descriptor.Name);
   builder.AppendFormat("  (\r\n");
   builder.AppendFormat("       @Version bigint\r\n");
   BuildStoreParameters_U(descriptor, builder, "     , @{0} {2}\r\n", false);
   builder.AppendFormat("  ) AS\r\n\r\n");
   // Uses the same savepoint naming as the store procedure, but shortens WarehouseQuantity to WQ.
   string short_name = descriptor.Name.Replace("ProductOrder", "PO").Replace("WarehouseQuantity", "WQ");
   builder.AppendFormat("\r\n  \tdeclare @trancount int, @InTransaction bit\r\n\tSET @trancount = @@trancount\r\n\tdeclare @ErrorMessage varchar(255)\r\n\r\n\tIF @trancount > 0\r\n\t\tSAVE TRAN ts_{0}\r\n\tELSE\r\n\t\tBEGIN TRAN ts_{0}\r\n\tSET TRANSACTION ISOLATION LEVEL REPEATABLE READ\r\n\tSET @InTransaction = 1\r\n", short_name);
   builder.AppendFormat("\tdeclare @ID int\r\n");
   // @Uuid must come from a stored Uuid property among the generated parameters. When no row
   // matches, @ID stays NULL and the insert branch runs.
   builder.AppendFormat("\tselect @ID = [{0}Id] from [{0}] where [Uuid] = @Uuid\r\n", descriptor.Name);
   builder.AppendFormat("  declare @str varchar(500), @oldVersion bigint\r\n");
   builder.AppendFormat("  if (@ID is null)\r\n");
   builder.AppendFormat("  begin\r\n");
   builder.AppendFormat("    INSERT INTO [{0}] \r\n", descriptor.Name);
   builder.AppendFormat("    ( \r\n");
   BuildStoreValues_U(descriptor, builder, "     {3}[{0}]\r\n", true, true);
   builder.AppendFormat("    ) \r\n");
   builder.AppendFormat("    SELECT \r\n");
   BuildStoreValues_U(descriptor, builder, "     {3}{1}\r\n", true, true);
   builder.AppendFormat("\r\n    IF @@ERROR <> 0 \r\n\tBEGIN\r\n\t\tSET @ErrorMessage = 'ep_{0}_store|CannotInsert'\r\n\t\tgoto error\r\n\tEND\r\n", descriptor.Name);
   builder.AppendFormat("    SET @ID = SCOPE_IDENTITY()\r\n");
   builder.AppendFormat("    select [{0}ID], Version from [{0}] where [{0}Id] = @ID\r\n", descriptor.Name);
   builder.AppendFormat("  end else\r\n");
   builder.AppendFormat("  begin\r\n");
   builder.AppendFormat("    UPDATE [{0}] SET\r\n", descriptor.Name);
   BuildStoreValues_U(descriptor, builder, "     {3}[{0}] = {1}\r\n", true, false);
   // An update through replication also clears PackageDeleted.
   builder.AppendFormat("     , [PackageDeleted] = 0\r\n");
   builder.AppendFormat("    WHERE  [{0}Id] = @ID\r\n",
    descriptor.Name);
   builder.AppendFormat("\r\n    IF @@ERROR <> 0 \r\n\tBEGIN\r\n\t\tSET @ErrorMessage = 'ep_{0}_store|CannotUpdate'\r\n\t\tgoto error\r\n\tEND\r\n", descriptor.Name);
   // Returns only ID and Version, unlike the fuller result of ep_<Name>_store.
   builder.AppendFormat("    select [{0}ID], Version from [{0}] where [{0}Id] = @ID\r\n", descriptor.Name);
   builder.AppendFormat("\tend\r\n");
   builder.AppendFormat("\r\n    IF @trancount = 0\r\n\t\tCOMMIT TRAN ts_{0}\r\n\tSET @InTransaction = 0\r\n\treturn\r\n\t\r\nerror:\r\n\tIF isnull(@InTransaction, 0) = 1 \r\n\t\tROLLBACK TRAN ts_{0}\r\n", short_name);
   builder.AppendFormat("\traiserror 50000 @ErrorMessage\r\n");

  }

  private static void BuildVersionCheck(StringBuilder builder, EntityDescriptor descriptor)
  {
   builder.AppendFormat("\r\n/*\r\n    SELECT @oldVersion = Version FROM [{0}] WHERE [{0}ID] = @ID\r\n    if (isnull(@oldVersion, 0) != @Version)\r\n    begin\r\n       SET @ErrorMessage = 'ep_{0}_store|ObjectChanged'\r\n\t   goto error\r\n    end\r\n*/\r\n", descriptor.Name);
  }

  /// <summary>
  /// Emits a guard that reads the row's SiteID and fails with SiteMismatch when it differs from
  /// dbo.fn_Site_currentID(). A missing SiteID counts as 0.
  /// </summary>
  private static void BuildSiteCheck(EntityDescriptor descriptor, StringBuilder builder)
  {
   builder.AppendFormat("\r\n\tDECLARE @EntitySiteID int\r\n    SELECT @EntitySiteID = SiteID FROM [{0}] WHERE [{0}ID] = @ID\r\n    if (isnull(@EntitySiteID, 0) != dbo.fn_Site_currentID())\r\n    begin\r\n       SET @ErrorMessage = 'ep_{0}_store|SiteMismatch'\r\n\t   goto error\r\n    end\r\n", descriptor.Name);
  }

  private static void BuildSiteCheck(EntityDescriptor descriptor, StringBuilder builder, string states)
  {
   string[] stateList = states.Split(',');
   string stateConditions = "";
   foreach (string state in stateList)
    stateConditions += string.Format(" AND @SiteState != '{0}'", state);
   builder.AppendFormat("\r\n\tDECLARE @EntitySiteID int\r\n\tDECLARE @SiteState varchar(32)\r\n    SELECT @EntitySiteID = SiteID, @SiteState= [State] FROM [{0}] WHERE [{0}ID] = @ID\r\n    if (isnull(@EntitySiteID, 0) != dbo.fn_Site_currentID() {1} )\r\n    begin\r\n       SET @ErrorMessage = 'ep_{0}_store|SiteMismatch'\r\n\t   goto error\r\n    end\r\n", descriptor.Name, stateConditions);
  }

  private static void InsertDeliveryRequestScript(StringBuilder builder)
  {
   builder.Append("\r\nUPDATE DeliveryRequest set [State] = 'assigned' \r\nwhere [DeliveryRequestID] = @DeliveryRequestID and [State] = 'packed' \r\n");
  }

  private static void BuildStoreReturn(StringBuilder builder, EntityDescriptor descriptor, bool insert)
  {
   builder.AppendFormat("\tSELECT \r\n        cast(@ID as {0}) as ID \r\n      , cast(Version as bigint) as Version\r\n\t  , ReplVersion\r\n\t  , ReplModified\r\n", SqlType(typeof(EntityID), null));
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    EntityDispositionAutoAttribute[] attributes = (EntityDispositionAutoAttribute[])pd.GetAttributes(typeof(EntityDispositionAutoAttribute));
    if (attributes != null && attributes.Length > 0)
    {
     if (attributes[0].CreateOnly && !insert)
      continue;
     if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
      builder.AppendFormat("      , {0}\r\n", pd.Name + "ID");
     else
      builder.AppendFormat("      , {0}\r\n", pd.Name);
    }
   }
   builder.AppendFormat("    FROM [{0}] WHERE [{0}ID] = @ID\r\n", descriptor.Name);
  }

  /// <summary>
  /// Both overloads defer to EntityDispositionSkipAttribute.IsSkip, and the one-argument form
  /// passes skipStore false.
  /// </summary>
  private static bool Skip(EntityPropertyDescriptor pd)
  {
   return Skip(pd, false);
  }

  private static bool Skip(EntityPropertyDescriptor pd, bool skipStore)
  {
   return EntityDispositionSkipAttribute.IsSkip(pd, skipStore);
  }

  /// <summary>
  /// Declares one procedure parameter per stored property, with references named &lt;Name&gt;ID. A
  /// property with EntityDispositionSkipStoreAttribute becomes a parameter only in the replication
  /// variant and only when StoreInReplication is set. Auto-valued properties become parameters only
  /// in the replication variant, because otherwise their value comes from the attribute.
  /// </summary>
  private static void BuildStoreParameters(EntityDescriptor descriptor, StringBuilder builder, string format, bool first, bool replication)
  {
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (Skip(pd))
     continue;
    EntityDispositionSkipStoreAttribute[] attributes = (EntityDispositionSkipStoreAttribute[])pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));
    if (attributes.Length > 0 && !(replication && attributes[0].StoreInReplication))
     continue;
    if (!replication && pd.IsAttributeDefined(typeof(EntityDispositionAutoAttribute)))
     continue;

    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
     builder.AppendFormat(format, pd.Name + "ID", pd.Name + "ID", SqlType(pd), first ? "  " : ", ");
    else
     builder.AppendFormat(format, pd.Name, pd.Name, SqlType(pd), first ? "  " : ", ");
    // Placeholder {3} carries the separator that first selects. This method's format has its own
    // leading comma and does not use {3}.
    first = false;
   }
  }

  /// <summary>
  /// Parameters for the replication _U procedure. References become &lt;Name&gt;Uuid
  /// uniqueidentifier parameters instead of IDs, skip-store properties are included only when
  /// StoreInReplication is set, and auto-valued properties are always included.
  /// </summary>
  private static void BuildStoreParameters_U(EntityDescriptor descriptor, StringBuilder builder, string format, bool first)
  {
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (Skip(pd))
     continue;
    EntityDispositionSkipStoreAttribute[] attributes = (EntityDispositionSkipStoreAttribute[])pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));
    if (attributes.Length > 0 && !attributes[0].StoreInReplication)
     continue;
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
     builder.AppendFormat(format, pd.Name + "Uuid", pd.Name + "Uuid", SqlType(typeof(Guid), null), first ? "  " : ", ");
    else
     builder.AppendFormat(format, pd.Name, pd.Name, SqlType(pd), first ? "  " : ", ");
    first = false;
   }
  }

  /// <summary>
  /// Produces the column list, the value list or the SET list, depending on the format: {0} is the
  /// column, {1} the value expression, {2} the SQL type and {3} the separator ("  " for the first
  /// item emitted, ", " after). It uses the same filtering as BuildStoreParameters, so the values
  /// line up with the declared parameters.
  /// </summary>
  private static void BuildStoreValues(EntityDescriptor descriptor, StringBuilder builder, string format, bool first, bool insert, bool replication)
  {
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (Skip(pd))
     continue;
    EntityDispositionSkipStoreAttribute[] attributes = (EntityDispositionSkipStoreAttribute[])pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));
    if (attributes.Length > 0 && !(replication && attributes[0].StoreInReplication))
     continue;
    string value;
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
    {
     value = "@" + pd.Name + "ID";
    }
    else
    {
     value = "@" + pd.Name;
    }
    // Outside replication, an auto attribute supplies a SQL expression in place of the parameter.
    // For example, a create-only auto value getdate() is written on insert and left out of the
    // update. In replication, the value is stored as sent.
    if (!replication)
    {
     EntityDispositionAutoAttribute[] att = (EntityDispositionAutoAttribute[])pd.GetAttributes(typeof(EntityDispositionAutoAttribute));
     if (att != null && att.Length > 0)
     {
      if (att[0].CreateOnly && !insert)
       continue;
      value = att[0].Value;
     }
    }
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
     builder.AppendFormat(format, pd.Name + "ID", value, SqlType(pd), first ? "  " : ", ");
    else
     builder.AppendFormat(format, pd.Name, value, SqlType(pd), first ? "  " : ", ");
    first = false;
   }
  }

  /// <summary>
  /// Builds the same lists for the _U replication procedure. A reference column's value is
  /// dbo.fn_ConvertUUID_ID applied to the &lt;Name&gt;Uuid parameter. The type is named as a
  /// literal or, for properties typed TricepsEntityBase, read at run time from the
  /// @&lt;Name&gt;Type parameter.
  /// </summary>
  private static void BuildStoreValues_U(EntityDescriptor descriptor, StringBuilder builder, string format, bool first, bool insert)
  {
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (Skip(pd))
     continue;
    EntityDispositionSkipStoreAttribute[] attributes = (EntityDispositionSkipStoreAttribute[])pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));
    if (attributes.Length > 0 && !attributes[0].StoreInReplication)
     continue;
    string value, cast = "";
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
    {
     if( pd.PropertyType == typeof(TricepsEntityBase))
     {
      value = "@" + pd.Name + "ID";
      cast = string.Format("dbo.fn_ConvertUUID_ID(@{0}Uuid, @{0}Type)", pd.Name);
     }
     else
     {
      value = "@" + pd.Name + "ID";
      cast = string.Format("dbo.fn_ConvertUUID_ID(@{0}Uuid, '{1}')", pd.Name, pd.PropertyType.Name);    
     }
    }
    else
    {
     value = "@" + pd.Name;
    }
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
     builder.AppendFormat(format, pd.Name + "ID", cast, SqlType(pd), first ? "  " : ", ");
    else
     builder.AppendFormat(format, pd.Name, value, SqlType(pd), first ? "  " : ", ");
    first = false;
   }
  }

  /// <summary>
  /// Emits one line per stored property through the format placeholders: {0} and {1} the column
  /// name, {2} the SQL type, {3} the separator and {4} the entity name. Reference properties use
  /// their &lt;Name&gt;ID column.
  /// </summary>
  private static void BuildProperties(EntityDescriptor descriptor, StringBuilder builder, string format, bool first)
  {
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (Skip(pd))
     continue;
    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
     builder.AppendFormat(format, pd.Name + "ID", pd.Name + "ID", SqlType(pd), first ? "  " : ", ", descriptor.Name);
    else
     builder.AppendFormat(format, pd.Name, pd.Name, SqlType(pd), first ? "  " : ", ", descriptor.Name);
    first = false;
   }
  }

  /// <summary>
  /// Emits the _U columns. A scalar goes through format. A reference to a concrete type becomes the
  /// joined row's Uuid, aliased &lt;Name&gt;Uuid, with a LEFT JOIN appended to innerJoin. A
  /// TricepsEntityBase reference goes through dbo.fn_ConvertID_UUID using the row's
  /// &lt;Name&gt;Type column, because its target table varies.
  /// </summary>
  private static void BuildProperties_U(EntityDescriptor descriptor, StringBuilder builder, StringBuilder innerJoin, string format, bool first)
  {
   // Property Customer of type Client on Sale gives left join [Client] [Customer] on
   // [Customer].[ClientID] = [Sale].[CustomerID].
   string innerJoinFormat = "left join [{2}] [{1}] on [{1}].[{2}ID] = [{0}].[{1}ID]\r\n";
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (Skip(pd))
     continue;
    ReplicationDirection direction = ReplicationDirection.UpDown;

    if (direction == ReplicationDirection.None)
     continue;
    EntityDispositionSkipStoreAttribute[] attributes = (EntityDispositionSkipStoreAttribute[])pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));
    if (attributes.Length > 0 && !attributes[0].StoreInReplication)
     continue;

    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
    {
     if (pd.PropertyType == typeof(TricepsEntityBase))
     {
      builder.AppendFormat("     , dbo.fn_ConvertID_UUID([{1}].[{0}ID], [{1}].[{0}Type]) as {0}Uuid\r\n", pd.Name, descriptor.Name);
     }
     else
     {
      builder.AppendFormat("     , [{0}].[Uuid] as [{0}Uuid]\r\n", pd.Name);
      innerJoin.AppendFormat(innerJoinFormat, descriptor.Name, pd.Name, pd.PropertyType.Name);
     }
    }
    else
     builder.AppendFormat(format, pd.Name, pd.Name, SqlType(pd), first ? "  " : ", ", descriptor.Name);
    first = false;
   }
  }

  /// <summary>
  /// Produces the same columns as BuildProperties_U, but every reference goes through
  /// dbo.fn_ConvertID_UUID, with the type name as a literal or read from the &lt;Name&gt;Type
  /// column, so no joins are produced.
  /// </summary>
  private static void BuildProperties_UU(EntityDescriptor descriptor, StringBuilder builder, string format, bool first)
  {
   foreach (EntityPropertyDescriptor pd in descriptor.GetProperties())
   {
    if (Skip(pd))
     continue;
    ReplicationDirection direction = ReplicationDirection.UpDown;

    if (direction == ReplicationDirection.None)
     continue;
    EntityDispositionSkipStoreAttribute[] attributes = (EntityDispositionSkipStoreAttribute[])pd.GetAttributes(typeof(EntityDispositionSkipStoreAttribute));
    if (attributes.Length > 0 && !attributes[0].StoreInReplication)
     continue;

    if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
    {
     if (pd.PropertyType == typeof(TricepsEntityBase))
      builder.AppendFormat("     , dbo.fn_ConvertID_UUID([{1}].[{0}ID], [{1}].[{0}Type]) as {0}Uuid\r\n", pd.Name, descriptor.Name);
     else
      builder.AppendFormat("     , dbo.fn_ConvertID_UUID([{2}].[{0}ID], '{1}') as {0}Uuid\r\n", pd.Name, pd.PropertyType.Name, descriptor.Name);
    }
    else
     builder.AppendFormat(format, pd.Name, pd.Name, SqlType(pd), first ? "  " : ", ", descriptor.Name);
    first = false;
   }
  }

  /// <summary>
  /// References map to the EntityID type before lookup, so they get the same SQL type as the ID
  /// column.
  /// </summary>
  private static string SqlType(EntityPropertyDescriptor pd)
  {
   if (pd == null)
    throw new ArgumentNullException("pd");
   Type PropertyType = pd.PropertyType;
   if (typeof(IEntity).IsAssignableFrom(pd.PropertyType))
    PropertyType = typeof(EntityID);
   return SqlType(PropertyType, pd);
  }
  /// <summary>
  /// An EntityDispositionTypeAttribute on the property overrides everything with its literal Type.
  /// Otherwise EntityID resolves to its underlying type, and CLR types map to fixed SQL types.
  /// Strings and byte arrays take their length from EntityDispositionLengthAttribute, else 255, so
  /// a string with Length 40 becomes varchar(40). Enums become tinyint, and any other type falls
  /// back to its CLR name.
  /// </summary>
  private static string SqlType(Type type, EntityPropertyDescriptor pd)
  {
   if (pd != null)
   {
    foreach (EntityDispositionTypeAttribute attr in pd.GetAttributes(typeof(EntityDispositionTypeAttribute)))
    {
     return attr.Type;
    }

   }
   if (type == typeof(EntityID))
    type = EntityID.UnderlyingType;
   if (type == typeof(string))
   {
    if (pd != null)
    {
     foreach (EntityDispositionLengthAttribute attr in pd.GetAttributes(typeof(EntityDispositionLengthAttribute)))
     {
      return string.Format("varchar({0})", attr.Length);
     }
    }
    return "varchar(255)";
   }
   if (type == typeof(byte[]))
   {
    if (pd != null)
    {
     foreach (EntityDispositionLengthAttribute attr in pd.GetAttributes(typeof(EntityDispositionLengthAttribute)))
     {
      return string.Format("varbinary({0})", attr.Length);
     }
    }
    return "varbinary(255)";
   }
   if (type == typeof(bool))
    return "bit";
   if (type == typeof(int))
    return "int";
   if (type == typeof(long))
    return "bigint";
   if (type == typeof(DateTime))
    return "datetime";
   if (type == typeof(byte))
    return "tinyint";
   if (type == typeof(double))
    return "real";
   if (type == typeof(short))
    return "smallint";
   if (type == typeof(Guid))
    return "uniqueidentifier";
   else if (type.IsEnum)
    return "tinyint";
   return type.Name;
  }

  public static void CreateFunctions(ArrayList types, StringBuilder sb)
  {
   StringBuilder idToUuid = new StringBuilder();
   StringBuilder uuidToId = new StringBuilder();
   idToUuid.Append("CREATE FUNCTION dbo.fn_ConvertID_UUID(@id int, @type varchar(100) ) returns uniqueidentifier as \r\n");
   idToUuid.Append("BEGIN\r\n");
   idToUuid.Append("declare @uuid uniqueidentifier\r\n");

   uuidToId.Append("CREATE FUNCTION dbo.fn_ConvertUUID_ID(@uuid uniqueidentifier, @type varchar(100) ) returns int as \r\n");
   uuidToId.Append("\r\nBEGIN\r\n\tdeclare @id int\r\n\tset @id = null\r\n\tif @uuid is not null\r\n\tBEGIN\r\n\t\r\n");
   foreach (Type type in types)
   {
    // Each entry of types is a Type resolved to its descriptor. The descriptor's Name serves both
    // as the @type value and as the table name.
    EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(type);
    idToUuid.AppendFormat("if @type='{0}' \r\n \t(select @uuid = [Uuid] from [{0}] where [{0}ID] = @id)\r\n", descriptor.Name);
    uuidToId.AppendFormat("if @type='{0}' \r\n \t(select @id=[{0}ID] from [{0}] where [Uuid] = @uuid)\r\n", descriptor.Name);
   }
   uuidToId.Append("\r\n\tEND\r\nreturn @id\r\nEND\r\n");

   idToUuid.Append("return @uuid\r\n");
   idToUuid.Append("END\r\n");
   
   sb.Append(idToUuid.ToString());
   Break(sb);

   sb.Append(uuidToId.ToString());
   Break(sb);
  }
  /// <summary>
  /// Drops the two functions that CreateFunctions builds.
  /// </summary>
  public static void DeleteFunctions(ArrayList types, StringBuilder sb)
  {
   sb.AppendFormat("DROP FUNCTION dbo.fn_ConvertID_UUID\r\nGO\r\n");
   sb.AppendFormat("DROP FUNCTION dbo.fn_ConvertUUID_ID\r\nGO\r\n");
  }
 }
}
