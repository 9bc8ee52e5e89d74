using System;

namespace VetWebApi.Attributes
{
    /// <summary>
    /// Marks an action that OptInApiExplorer lists in the API description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public class IncludeInApiExplorerAttribute : Attribute
    {
    }
}
