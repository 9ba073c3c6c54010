// Plays the absent Triceps client program: a Jacar application that builds the entity manager and the
// "triceps" domain over a database reached through the SQL Server stand-in, registers the Triceps
// expression functions, and stores, loads, searches and deletes an agent with its contacts.
//   mono EntityDomainExample.exe <host,port of the stand-in> <database>
// The database holds db/triceps_schema.sql and db/triceps_entities.sql.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.Searcher.Implementation;
using Ralnevio.Triceps.Core.Searcher.Models;

namespace EntityDomainExample
{
	/// <summary>The Jacar host: configuration, service manager and tracer.</summary>
	internal sealed class ExampleApplication : Application
	{
		protected override void OnConfigureStages(ApplicationStageCollection stages) { }
	}

	public static class Program
	{
		/// <summary>The Triceps expression functions under the names the client registers them with.</summary>
		public static void RegisterFunctions()
		{
			Expression.RegisterFunction("price", new FunctionProductPrice());             // Цена товара
			Expression.RegisterFunction("quantity", new FunctionProductQuantity());       // Общее количество товара
			Expression.RegisterFunction("available", new FunctionProductAvailable());     // Количество доступное к продаже
			Expression.RegisterFunction("reserved", new FunctionProductReserved());       // Резерв
			Expression.RegisterFunction("placement", new FunctionProductPlacement());     // Адрес на складе
			Expression.RegisterFunction("find", new FunctionProductFind());               // products by a condition
			Expression.RegisterFunction("pluralproducts", new FunctionListPluralProducts()); // plural sets holding a product
			Expression.RegisterFunction("supplierinfo", new FunctionProductSupplierInfo()); // a product's supplier item
		}

		/// <summary>A Jacar database from connection settings mounted in the configuration, as the client
		/// kept them.</summary>
		public static Database OpenDatabase(string server, string database)
		{
			string settings = "<root><Server type='string' value='" + server + "'/><Database type='string' value='" + database +
				"'/><User type='string' value='sa'/><Password type='string' value=''/></root>";
			Application.Configuration.Mount("/connection", new XmlConfigProvider(new MemoryStream(Encoding.UTF8.GetBytes(settings))));
			return new Database(new DatabaseConnectionInfo(new ConfigurationNode("/connection"), false));
		}

		private static string Describe(Agent agent)
		{
			if (agent == null) return "(none)";
			return agent.ID + " " + agent.Name + " [" + string.Join(", ", agent.Contacts.Cast<Contact>().Select(c => c.Type + " " + c.Value)) + "]";
		}

		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: EntityDomainExample.exe <stand-in host,port> <database>");
				return 2;
			}
			using (new ExampleApplication())
			{
				Database database = OpenDatabase(args[0], args[1]);
				var domain = (EntityDomainTriceps) new TricepsEntityManager(database)["triceps"];
				RegisterFunctions();

				var agent = new Agent(domain) { Name = "Acme Motors", Inn = "7701234567", AgentFaceType = AgentFaceType.Legal };
				agent.Store();
				new Contact(domain) { Agent = agent, Type = ContactType.CellPhone, Value = "+7 (912) 345-67-89", Primary = true }.Store();
				new Contact(domain) { Agent = agent, Type = ContactType.Email, Value = "office@acme.example" }.Store();
				var product = new Product(domain) { Name = "Oil filter", OEM = "W712/75", Supplier = agent };
				product.Store();
				Console.WriteLine("stored:       " + Describe(agent) + ", product " + product.ID);

				// A second manager has empty caches, so it reads what the first one stored.
				var reader = (EntityDomainTriceps) new TricepsEntityManager(database)["triceps"];
				Console.WriteLine("by id:        " + Describe(reader.GetAgent(agent.ID)));
				Console.WriteLine("by condition: " + Describe(reader.GetAgent("Acme Motors")));
				Console.WriteLine("listed:       " + string.Join(", ", reader.ListAgents().Cast<Agent>().Select(a => a.ID + " " + a.Name)));

				var search = new SearchElementsService(new ElementsLoaderFromDatabase(reader, Application.Tracer),
					new RelevantSearchItemAlgorithm(new PhoneNormalizer(), CostWeightSettings.CreateDefault()), null, Application.Tracer);
				foreach (string query in new[] { "acme", "89123456789" })
					Console.WriteLine("search '" + query + "': " + string.Join("; ", search.SearchAgents(query).Select(f => f.Title)));

				const string formula = "find(\"Supplier.Name = '\" + Name + \"'\")";
				var found = (ProductCollection) Expression.Parse(formula).Evaluate(agent, null);
				Console.WriteLine("formula " + formula + " on the agent: " + string.Join(", ", found.Cast<Product>().Select(p => p.Name + " " + p.OEM)));

				var id = agent.ID;
				product.Delete();
				foreach (Contact contact in agent.Contacts.Cast<Contact>().ToList()) contact.Delete();
				agent.Delete();
				var fresh = (EntityDomainTriceps) new TricepsEntityManager(database)["triceps"];
				Console.WriteLine("deleted:      by id " + Describe(fresh.GetAgent(id)) + ", by condition " + Describe(fresh.GetAgent("Acme Motors")));
			}
			return 0;
		}
	}
}
