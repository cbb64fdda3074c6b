using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using OrchardCore.DisplayManagement.ModelBinding;

namespace Summary.ValtaTor.Tests
{
    /// <summary>
    /// An editor as the real host handles it: its view rendered by ASP.NET Core's Razor view engine
    /// from the module's compiled views under the driver's prefix, and the form that a browser posts
    /// from it untouched bound back by ASP.NET Core's model binding.
    /// </summary>
    public class AspNetCoreForm : IUpdateModel
    {
        private static readonly IServiceProvider _services = BuildServices();

        private readonly FormCollection _posted;

        private AspNetCoreForm(FormCollection posted)
        {
            _posted = posted;
        }

        /// <summary>
        /// Renders the view of the model under the prefix and takes the named inputs' values as
        /// the posted form.
        /// </summary>
        public static async Task<AspNetCoreForm> RenderAsync(string viewPath, object model, string prefix)
        {
            var actionContext = ActionContext();
            var view = _services.GetRequiredService<IRazorViewEngine>().GetView(null, viewPath, false).EnsureSuccessful(null).View;
            var viewData = new ViewDataDictionary(_services.GetRequiredService<IModelMetadataProvider>(), new ModelStateDictionary()) { Model = model };
            viewData.TemplateInfo.HtmlFieldPrefix = prefix;
            var tempData = _services.GetRequiredService<ITempDataDictionaryFactory>().GetTempData(actionContext.HttpContext);
            using var writer = new StringWriter();
            await view.RenderAsync(new ViewContext(actionContext, view, viewData, tempData, writer, new HtmlHelperOptions()));

            var inputs = Regex.Matches(writer.ToString(), "<input\\b[^>]*>")
                .Select(input => Regex.Matches(input.Value, "([\\w-]+)=\"([^\"]*)\"").ToDictionary(a => a.Groups[1].Value, a => WebUtility.HtmlDecode(a.Groups[2].Value)))
                .Where(attributes => attributes.ContainsKey("name"));
            return new AspNetCoreForm(new FormCollection(inputs
                .GroupBy(attributes => attributes["name"], attributes => attributes.GetValueOrDefault("value", ""))
                .ToDictionary(g => g.Key, g => new StringValues(g.ToArray()))));
        }

        public Task<bool> TryUpdateModelAsync<TModel>(TModel model, string prefix) where TModel : class
        {
            var controller = new PostController { ControllerContext = new ControllerContext(ActionContext()) };
            return controller.TryUpdateModelAsync(model, prefix, new FormValueProvider(BindingSource.Form, _posted, CultureInfo.CurrentCulture));
        }

        private static ActionContext ActionContext()
        {
            var httpContext = new DefaultHttpContext { RequestServices = _services.CreateScope().ServiceProvider };
            return new ActionContext(httpContext, new RouteData(), new ControllerActionDescriptor());
        }

        private static IServiceProvider BuildServices()
        {
            var builder = WebApplication.CreateBuilder();
            builder.Services.AddControllersWithViews().AddViewLocalization().AddApplicationPart(typeof(Startup).Assembly);
            return builder.Build().Services;
        }

        /// <summary>
        /// The controller whose model binding the real host's updater uses.
        /// </summary>
        private class PostController : ControllerBase
        {
        }
    }
}
