using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows
{
    public static class WorkflowExecutionContextExtensions
    {
        /// <summary>
        /// The workflow input named by the text when there is one, else the text itself.
        /// </summary>
        public static string GetInputOrDefault(this WorkflowExecutionContext workflowContext, string name)
        {
            return name != null && workflowContext.Input.TryGetValue(name, out var value) ? value?.ToString() : name;
        }
    }
}
