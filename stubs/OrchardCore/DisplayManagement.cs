// Stand-in for OrchardCore (not served by the package registry): editors built by display
// drivers, model binding from posted values, and the Razor page base of the views, written from
// this module's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using OrchardCore.DisplayManagement.ModelBinding;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Entities;

namespace OrchardCore.DisplayManagement.Views
{
    /// <summary>
    /// What a driver returns for a display or an editor.
    /// </summary>
    public interface IDisplayResult
    {
    }

    /// <summary>
    /// A shape with its model, where it is placed and the settings group it belongs to.
    /// </summary>
    public class ShapeResult : IDisplayResult
    {
        public ShapeResult(string shapeType, object model)
        {
            ShapeType = shapeType;
            Model = model;
        }

        public string ShapeType { get; }

        public object Model { get; }

        public string Zone { get; private set; }

        public string GroupId { get; private set; }

        public ShapeResult Location(string zone)
        {
            Zone = zone;
            return this;
        }

        public ShapeResult OnGroup(string groupId)
        {
            GroupId = groupId;
            return this;
        }
    }
}

namespace OrchardCore.DisplayManagement.ModelBinding
{
    /// <summary>
    /// Fills a model from the posted values.
    /// </summary>
    public interface IUpdateModel
    {
        Task<bool> TryUpdateModelAsync<TModel>(TModel model, string prefix) where TModel : class;
    }

    /// <summary>
    /// Binds posted values given as JSON: the object under the prefix when there is one, else
    /// the whole object; then validates the model's data annotations.
    /// </summary>
    public class JsonModelUpdater : IUpdateModel
    {
        private readonly JObject _values;

        public JsonModelUpdater(JObject values)
        {
            _values = values ?? new JObject();
        }

        public Task<bool> TryUpdateModelAsync<TModel>(TModel model, string prefix) where TModel : class
        {
            var values = (prefix == null ? null : _values[prefix] as JObject) ?? _values;
            using (var reader = values.CreateReader())
            {
                Newtonsoft.Json.JsonSerializer.CreateDefault().Populate(reader, model);
            }

            return Task.FromResult(Validator.TryValidateObject(model, new ValidationContext(model), new List<ValidationResult>(), true));
        }
    }
}

namespace OrchardCore.DisplayManagement.Handlers
{
    /// <summary>
    /// The editor being built or saved.
    /// </summary>
    public class BuildEditorContext
    {
        public BuildEditorContext(IUpdateModel updater, string groupId = "")
        {
            Updater = updater;
            GroupId = groupId;
        }

        public IUpdateModel Updater { get; }

        public string GroupId { get; }
    }

    /// <summary>
    /// Builds and saves the editor of one kind of model.
    /// </summary>
    public interface IDisplayDriver<TModel>
    {
        Task<IDisplayResult> BuildEditorAsync(TModel model, BuildEditorContext context);

        Task<IDisplayResult> UpdateEditorAsync(TModel model, BuildEditorContext context);
    }

    public abstract class DisplayDriverBase
    {
        /// <summary>
        /// The prefix that the editor's posted values go under.
        /// </summary>
        public string Prefix { get; set; }

        public ShapeResult Initialize<TModel>(string shapeType, Action<TModel> initialize) where TModel : new()
        {
            var model = new TModel();
            initialize(model);
            return new ShapeResult(shapeType, model);
        }
    }
}

namespace OrchardCore.DisplayManagement.Entities
{
    using OrchardCore.DisplayManagement.Handlers;

    /// <summary>
    /// Edits one typed section of an entity, such as a part of the site settings.
    /// </summary>
    public abstract class SectionDisplayDriver<TModel, TSection> : DisplayDriverBase, IDisplayDriver<TModel>
        where TModel : IEntity
        where TSection : new()
    {
        protected SectionDisplayDriver()
        {
            Prefix = typeof(TSection).Name;
        }

        public virtual Task<IDisplayResult> EditAsync(TSection section, BuildEditorContext context)
        {
            return Task.FromResult<IDisplayResult>(null);
        }

        public virtual Task<IDisplayResult> UpdateAsync(TSection section, BuildEditorContext context)
        {
            return EditAsync(section, context);
        }

        public Task<IDisplayResult> BuildEditorAsync(TModel model, BuildEditorContext context)
        {
            return EditAsync(model.As<TSection>(), context);
        }

        /// <summary>
        /// Saves the section back into the entity after the driver has updated it.
        /// </summary>
        public async Task<IDisplayResult> UpdateEditorAsync(TModel model, BuildEditorContext context)
        {
            var section = model.As<TSection>();
            var result = await UpdateAsync(section, context);
            model.Put(section);
            return result;
        }
    }
}

namespace OrchardCore.DisplayManagement.Razor
{
    /// <summary>
    /// The base of the module's views; T localizes the view's text.
    /// </summary>
    public abstract class RazorPage<TModel> : Microsoft.AspNetCore.Mvc.Razor.RazorPage<TModel>
    {
        private IViewLocalizer _localizer;

        public IViewLocalizer T
        {
            get
            {
                if (_localizer == null)
                {
                    _localizer = ViewContext.HttpContext.RequestServices.GetRequiredService<IViewLocalizer>();
                    (_localizer as IViewContextAware)?.Contextualize(ViewContext);
                }

                return _localizer;
            }
        }
    }
}
