using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ralnelix.Rc2dSuite.Installer.UI.ViewModel
{
    public class ProductListViewModel
    {
        /// <summary>
        /// The name of the product list, shipped beside this assembly.
        /// </summary>
        private const string ProductListFileName = "ProductList.csv";

        /// <summary>
        /// Reads the product list: a header line, then one line per product with Id, Name,
        /// Version, Prerequisite, ParentProductId and IsFeature separated by commas. Every product
        /// starts selected.
        /// </summary>
        public ProductListViewModel()
        {
            var fileName = Path.Combine(Path.GetDirectoryName(typeof(ProductListViewModel).Assembly.Location), ProductListFileName);

            Products = File.ReadAllLines(fileName)
                .Skip(1)
                .Select(line => line.Split(','))
                .Select(fields => new Product
                {
                    Id = fields[0],
                    Name = fields[1],
                    CurrentVersion = fields[2],
                    Prerequisite = fields[3],
                    ParentProductId = fields[4],
                    IsFeature = bool.Parse(fields[5]),
                    Install = true
                })
                .ToList();
        }

        public List<Product> Products { get; }
    }
}
