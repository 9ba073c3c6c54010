/*
 * Contract for entity lookups: text search over agents, products and services, and product
 * matching by OEM number, full name or name part; both FindSimilarProducts overloads search within
 * a given ProductCollection, one adding a name argument.
 */
using System.Collections.Generic;
using Ralnevio.Common;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.Searcher.Models;

namespace Ralnevio.Triceps.Core.Searcher.Operations
{
    public interface IEntityFinderPos
    {
        List<Agent> SearchAgents(string query);
        List<Product> SearchProducts(string query, bool showAllProducts);
        List<Service> SearchServices(string query);
        Product[] FindProducts(string oem);
        ProductCollection GetProductsByName(string name);
        Product FindProductByNamePart(string search);
        ProductCollection FindSimilarProducts(string oem, string vendorName, ProductCollection allProducts);
        ProductCollection FindSimilarProducts(string oem, string name, string vendorName, ProductCollection allProducts);
    }
}
