using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Quadalia.DotNetLibrary.BulkSmsLibrary;
using Quadalia.DotNetLibrary.DatabaseLibrary;
using Quadalia.DotNetLibrary.ImageLibrary;
using Quadalia.DotNetLibrary.WebLibrary;

namespace Quadalia.DotNetLibrary.Example
{
    public static class Program
    {
        /// <summary>mono example/web/bin/Example.exe IMAGE</summary>
        public static void Main(string[] args)
        {
            string imagePath = Path.GetFullPath(args[0]);
            string exampleDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));

            // 1. Images: a thumbnail and the EXIF data.
            var imageUtility = new ImageUtility(imagePath);
            string thumbnailPath = Path.Combine(exampleDirectory, "output", "thumbnail.jpg");
            imageUtility.CreateThumbnail(thumbnailPath, 100, 100);
            Console.WriteLine("Thumbnail: " + thumbnailPath);
            Exif exif = imageUtility.Exif;
            Console.WriteLine("Make: " + exif.Make);
            Console.WriteLine("Model: " + exif.Model);
            Console.WriteLine("DateTimeOriginal: " + exif.DateTimeOriginal);
            if (exif.GPSData != null)
            {
                Console.WriteLine("Latitude: " + exif.GPSData.Latitude.ToDecimal());
                Console.WriteLine("Longitude: " + exif.GPSData.Longitude.ToDecimal());
            }

            // 2. One SMS through the gateway that BulkSmsHttpApiUrl names.
            var sms = new SendSmsInfo { UserName = "example", Password = "secret", Message = "Hello from the Quadalia example" };
            sms.Recipients.Add("+44 7700 900123");
            SendSmsStatus status = BulkSmsHttpApi.SendSms(sms);
            Console.WriteLine("SMS status: " + status.StatusCode + " " + status.Description + ", batch " + status.BatchId);

            // 3. A database with a login, its user and a role.
            string connectionString = ConfigurationManager.ConnectionStrings["SqlServer"].ConnectionString;
            var server = new DatabaseManager(connectionString);
            server.SqlServerInstance.CreateDatabase("ExampleShop");
            server.Logins.CreateLogin("shopkeeper", "Sh0pkeeper!");
            var shop = new DatabaseManager(new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "ExampleShop" }.ConnectionString);
            shop.Users.CreateUser("shopkeeper");
            shop.Roles.CreateRole("clerks");
            shop.Roles.AddRoleMember("clerks", "shopkeeper");
            Console.WriteLine("Databases: " + string.Join(", ", server.SqlServerInstance.GetDatabases()));
            Console.WriteLine("Roles in ExampleShop: " + string.Join(", ", shop.Roles.ListRoles()));

            // 4. The web application in example/web, hosted in this process.
            string webDirectory = Path.Combine(exampleDirectory, "web");
            var host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", webDirectory);
            Console.WriteLine(host.ConfigureAndRender(Path.Combine(exampleDirectory, "defaults"), webDirectory, imagePath));
        }
    }

    /// <summary>Runs inside the web application's AppDomain.</summary>
    public class WebHost : MarshalByRefObject
    {
        public string ConfigureAndRender(string defaultConfigDirectory, string webDirectory, string imagePath)
        {
            WebConfiguration.ConfigureApplication(defaultConfigDirectory, webDirectory, "/", true);

            var page = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest("Default.aspx", "image=" + Uri.EscapeDataString(imagePath), page));
            return page.ToString();
        }
    }
}
