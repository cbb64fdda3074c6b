// Stand-in for OrchardCore (not served by the package registry): admin menu building, written
// from this module's calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using OrchardCore.Security.Permissions;

namespace OrchardCore.Navigation
{
    /// <summary>
    /// Adds entries to a named menu.
    /// </summary>
    public interface INavigationProvider
    {
        Task BuildNavigationAsync(string name, NavigationBuilder builder);
    }

    /// <summary>
    /// One menu entry and its children.
    /// </summary>
    public class MenuItem
    {
        public LocalizedString Text { get; set; }

        public string Position { get; set; }

        public string Action { get; set; }

        public string Controller { get; set; }

        public object RouteValues { get; set; }

        public bool LocalNav { get; set; }

        public List<Permission> Permissions { get; } = new List<Permission>();

        public List<MenuItem> Items { get; } = new List<MenuItem>();
    }

    /// <summary>
    /// Builds a list of menu entries; entries with the same text are merged.
    /// </summary>
    public class NavigationBuilder
    {
        private readonly List<MenuItem> _items;

        public NavigationBuilder()
            : this(new List<MenuItem>())
        {
        }

        protected NavigationBuilder(List<MenuItem> items)
        {
            _items = items;
        }

        public NavigationBuilder Add(LocalizedString caption, Action<NavigationItemBuilder> itemBuilder)
        {
            return Add(caption, null, itemBuilder);
        }

        public NavigationBuilder Add(LocalizedString caption, string position, Action<NavigationItemBuilder> itemBuilder)
        {
            var item = _items.Find(i => i.Text.Name == caption.Name);
            if (item == null)
            {
                item = new MenuItem { Text = caption };
                _items.Add(item);
            }

            item.Position = position ?? item.Position;
            itemBuilder?.Invoke(new NavigationItemBuilder(item));
            return this;
        }

        public List<MenuItem> Build()
        {
            return _items;
        }
    }

    /// <summary>
    /// Sets up one menu entry; its own Add calls add children.
    /// </summary>
    public class NavigationItemBuilder : NavigationBuilder
    {
        public NavigationItemBuilder(MenuItem item)
            : base(item.Items)
        {
            Item = item;
        }

        public MenuItem Item { get; }

        public NavigationItemBuilder Action(string action, string controller, object routeValues)
        {
            Item.Action = action;
            Item.Controller = controller;
            Item.RouteValues = routeValues;
            return this;
        }

        public NavigationItemBuilder Permission(Permission permission)
        {
            Item.Permissions.Add(permission);
            return this;
        }

        public NavigationItemBuilder LocalNav()
        {
            Item.LocalNav = true;
            return this;
        }
    }
}
