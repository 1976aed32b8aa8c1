/*
 * Finds the folder holding the menu XML: pronimtb\dll under the parent of the application's
 * physical root.
 */
using System.IO;
using System.Web.Hosting;

namespace Torravo.TB.Controllers
{
    public class AppTools
    {
        public static string buscaCaminhoMenuXML()
        {
            DirectoryInfo di = new DirectoryInfo(HostingEnvironment.ApplicationPhysicalPath);

            return di.Parent.FullName + @"\pronimtb\dll\";
        }
    }
}
