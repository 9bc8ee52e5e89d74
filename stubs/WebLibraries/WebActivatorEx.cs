// Stand-in for WebActivatorEx (not served by any registry here): runs the methods named by
// [assembly: WebActivatorEx.PreApplicationStartMethod] in the application's assemblies once, before
// Application_Start, through ASP.NET's own pre-start hook.
using System;
using System.Linq;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; }
        public string MethodName { get; }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            foreach (var attribute in BuildManager.GetReferencedAssemblies().Cast<System.Reflection.Assembly>()
                .SelectMany(a => a.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
                .Cast<PreApplicationStartMethodAttribute>())
            {
                attribute.Type.GetMethod(attribute.MethodName).Invoke(null, null);
            }
        }
    }
}
