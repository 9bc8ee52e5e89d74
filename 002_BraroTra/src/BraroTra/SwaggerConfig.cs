/*
 * Turns on Swagger documentation and its UI for the Web API. The PreApplicationStartMethod
 * attribute makes this run before the application starts.
 */
using System;
using System.Linq;
using System.Web.Http;
using WebActivatorEx;
using BraroTra;
using Swashbuckle.Application;

[assembly: PreApplicationStartMethod(typeof(SwaggerConfig), "Register")]

namespace BraroTra
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                {
                    System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    var entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
                    var attributes = executingAssembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), inherit: true);
                    var dictionary = attributes.OfType<System.Reflection.AssemblyMetadataAttribute>().ToDictionary(a => a.Key, a => a.Value);

                    var result = dictionary["version"];
                    var version = "v" + executingAssembly.GetName().Version.ToString() + "(" + result + ")";

                    c.SingleApiVersion(version, "Private BraroTra server")
                        .Description("Pantheon Farming web server for mobile application")
                        .TermsOfService("Some terms")
                        .Contact(cc => cc
                            .Name("Sample Vendor Ltd.")
                            .Url("http://vendor.example")
                            .Email("info@vendor.example"));

                    // The build must place XmlDocument.XML in the bin folder under the application
                    // base.
                    var xmlCommentsFilePath = string.Format(@"{0}\bin\XmlDocument.XML", AppDomain.CurrentDomain.BaseDirectory);
                    c.IncludeXmlComments(xmlCommentsFilePath);
                    // With full type names as schema ids, models that share a short name across
                    // namespaces do not clash.
                    c.UseFullTypeNameInSchemaIds();
                })
                .EnableSwaggerUi(c =>
                {
                    // The script is an embedded resource of this assembly and must keep exactly
                    // this resource name.
                    c.InjectJavaScript(thisAssembly, "BraroTra.Custom.database-id-header.js");
                });
        }
    }
}
