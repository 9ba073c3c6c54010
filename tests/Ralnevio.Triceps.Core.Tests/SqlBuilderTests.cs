/*
 * Builds and checks the T-SQL script for two entity types. Each type's descriptor feeds the table,
 * views, procedures and constraints into one string, in a fixed order, and the result is matched
 * by substring. Contact is a plain entity with a reference to Agent. Barcode is soft-deleted, has
 * audit columns and has a reference that may point at any entity type.
 */
using System.Text;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;
using Xunit;

namespace Ralnevio.Triceps.Core.Tests
{
    /// <summary>
    /// TricepsSqlBuilder writes the T-SQL schema of an entity from its descriptor.
    /// </summary>
    public class SqlBuilderTests
    {
        private static string Script(System.Type type)
        {
            EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(type);
            var sb = new StringBuilder();
            // The four parts share one builder; the checks look only for substrings, so they don't
            // depend on where each part lands in the script.
            TricepsSqlBuilder.CreateStructure(descriptor, sb);
            TricepsSqlBuilder.CreateViews(descriptor, sb);
            TricepsSqlBuilder.CreateSP(descriptor, sb);
            TricepsSqlBuilder.CreateConstraints(descriptor, sb);
            // Turning CRLF into LF lets every expected fragment below be written with \n only;
            // without it the multi-line checks fail wherever the builder writes CRLF.
            return sb.ToString().Replace("\r\n", "\n");
        }

        [Fact]
        public void ContactScriptHasTableViewsProceduresAndForeignKeys()
        {
            string sql = Script(typeof(Contact));

            Assert.Contains("CREATE TABLE [Contact] (\n       [ContactID] [int] IDENTITY (1,1) NOT NULL\n", sql);
            // Whitespace is matched exactly, including the double space in "NOT  NULL" and the
            // trailing space, so any change to the builder's padding breaks these checks.
            Assert.Contains("     , [AgentID] int NOT  NULL \n", sql);
            Assert.Contains("     , [Value] varchar(200) NULL \n", sql);
            Assert.Contains("     , [Type] tinyint NULL CONSTRAINT [DF_Contact_Type] DEFAULT (0)\n", sql);
            Assert.Contains(", CONSTRAINT [PK_Contact] PRIMARY KEY CLUSTERED ([ContactID])\n", sql);
            Assert.DoesNotContain("[Contact].[Deleted]", sql);   // not a soft-delete entity
            // The index on the reference column is named after the reference, IX_Agent, not after
            // the table.
            Assert.Contains("CREATE INDEX [IX_Agent] ON [dbo].[Contact]([AgentID])", sql);

            Assert.Contains("CREATE VIEW Contact_S AS\n", sql);
            Assert.Contains("CREATE VIEW Contact_U AS\n", sql);
            Assert.Contains("left join [Agent] [Agent] on [Agent].[AgentID] = [Contact].[AgentID]\n", sql);

            // The store procedure takes @ID and @Version first, then the column parameters, ending
            // with @SecurityGroupID and @Uuid.
            Assert.Contains("CREATE PROCEDURE ep_Contact_store\n  (\n      @ID int\n    , @Version bigint\n"
                + "     , @AgentID int\n     , @Value varchar(200)\n     , @Type tinyint\n     , @Comment varchar(4000)\n"
                + "     , @Primary bit\n     , @SecurityGroupID int\n     , @Uuid uniqueidentifier\n  ) AS\n", sql);
            // Contact gets a hard DELETE, where the soft-deleted Barcode gets an UPDATE that sets
            // Deleted.
            Assert.Contains("CREATE PROCEDURE ep_Contact_delete (@ContactID int) AS\n  DELETE \n  FROM [Contact] WHERE [ContactId] = @ContactId\n", sql);
            Assert.Contains("ALTER TABLE [Contact] ADD CONSTRAINT [FK_Contact_Agent_Agent] FOREIGN KEY ([AgentID]) REFERENCES [Agent] ([AgentID])", sql);
        }

        [Fact]
        public void AuditedSoftDeletedEntityFillsAutoColumnsAndLinksAbstractReferencesByType()
        {
            string sql = Script(typeof(Barcode));

            Assert.Contains("     , [Deleted] tinyint NULL\n", sql);
            Assert.Contains("  UPDATE [Barcode] SET Deleted = 1, ReplModified = 1 \n  WHERE [BarcodeID] = @BarcodeID\n", sql);
            Assert.Contains("  WHERE ([Barcode].[Deleted] is null OR [Barcode].[Deleted] = 0)\n", sql);

            // Audit columns are not parameters of the store procedure; the server fills them.
            string store = sql.Substring(sql.IndexOf("CREATE PROCEDURE ep_Barcode_store\n"));
            // Cutting at the first ") AS" leaves only the parameter list, so the check that
            // @CreatedByID is absent can't be fooled by the procedure body.
            store = store.Substring(0, store.IndexOf(") AS"));
            Assert.DoesNotContain("@CreatedByID", store);
            Assert.Contains("     , @ReferenceID int\n", store);
            Assert.Contains("     , dbo.fn_User_currentID()\n", sql);
            Assert.Contains("     , [ModifiedDate] = getdate()\n", sql);

            // The reference may point at any entity type: no foreign key, and its Uuid is found by the stored type.
            Assert.DoesNotContain("FK_Barcode_Reference", sql);
            // With no foreign key to follow, the view finds the referenced Uuid from both the
            // stored ID and the stored type name.
            Assert.Contains("dbo.fn_ConvertID_UUID([Barcode].[ReferenceID], [Barcode].[ReferenceType]) as ReferenceUuid", sql);
            Assert.Contains("ALTER TABLE [Barcode] ADD CONSTRAINT [FK_Barcode_CreatedBy_User] FOREIGN KEY ([CreatedByID]) REFERENCES [User] ([UserID])", sql);
        }
    }
}
