/*
 * A base panel window that lends its toolbar items to shared application menus while it has focus
 * and also writes its state to XML. Each menu comes in two forms, a ToolStripMenuItem and a
 * CommandBarMenu. Each one is looked up once in Application.Services and then cached. OnEnter
 * clears and refills those menus from ToolbarItems, and OnLeave empties them again.
 * _actionsCleaned records which of the two ran last, so OnClosed can empty menus the panel still
 * fills. GetPanelDataXml and CreateChildCollectionDataXml use reflection to build XML from public
 * struct-typed members and from entity relation collections. Activate and Close report to the
 * IPanelService and raise Activated and Closed.
 */
using Elvezo.Collections;
using Elvezo.Windows.Forms;
using Ralnevio.Interfaces;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Documents.Actions;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.ServiceModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Ralnevio.Jacar.Windows
{
    /// <summary>
    /// Summary description for PanelBase.
    /// </summary>
    public class PanelBase : WindowBase, IPanel
    {
        /// <summary>
        /// Menu caches filled on first read by the properties below; each stays null until the
        /// service returns a menu.
        /// </summary>
        private CommandBarMenu _mnuActions;
        private CommandBarMenu _mnuDocumentActions;
        private ToolStripMenuItem _mnuStripActions;
        private ToolStripMenuItem _mnuStripDocumentActions;
        /// <summary>
        /// When null or empty, GetTitle falls back to Name or Text instead.
        /// </summary>
        public string PanelBaseTitle;

        /// <summary>
        /// Obsahuje informaciu o tom, ci bolo okno v minulosti zobrazene.
        /// </summary>
        [Browsable(false)]
        public bool IsShowned = false;

        /// <summary>
        /// The default Name is what GetTitle returns when no PanelBaseTitle is set.
        /// </summary>
        public PanelBase()
        {
            this.Name = "PaneWindowBase";
            this.Size = new Size(400, 400);
        }

        /// <summary>
        /// Uses PanelBaseTitle if set; otherwise Name, except that a panel named "PanelViewReport"
        /// shows its Text.
        /// </summary>
        public virtual string GetTitle()
        {
            if (string.IsNullOrEmpty(PanelBaseTitle))
               return this.Name != "PanelViewReport" ? this.Name : this.Text;
             
            return PanelBaseTitle;
        }

        /// <summary>
        /// Builds a &lt;Panel&gt; element holding Name (the full runtime type name), PreviewText
        /// (Text) and Vars. Vars has Property and Field children, one per readable public member of
        /// this panel whose declared type derives directly from ValueType. The caller must attach
        /// the result to parent.
        /// </summary>
        public virtual XmlNode GetPanelDataXml(XmlDocument parent)
        {
            var thisType = this.GetType();
            XmlNode mainNode = parent.CreateElement("Panel");

            var jevneObsahuje = thisType.UnderlyingSystemType.FullName;

            XmlNode name = parent.CreateElement("Name");
            name.InnerText = jevneObsahuje;
            mainNode.AppendChild(name);

            XmlNode previewText = parent.CreateElement("PreviewText");
            previewText.InnerText = this.Text;
            mainNode.AppendChild(previewText);

            XmlNode vars = parent.CreateElement("Vars");
            XmlNode property = parent.CreateElement("Property");
            XmlNode field = parent.CreateElement("Field");

            // Public instance fields and properties, inherited ones included, so members of the
            // panel's base classes are walked too.
            var fieldsAndProps = thisType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
                .Concat(thisType.GetProperties(BindingFlags.Public | BindingFlags.Instance)).ToArray();

            foreach (var memberInfo in fieldsAndProps)
            {
                // A member whose read throws is skipped silently. An indexed property also fails
                // when read with no index, so it is skipped too.
                try
                {
                    // Module is the module of the declaring type, so every member inherited from
                    // the WinForms controls is left out here.
                    if (memberInfo.Module.Name == "System.Windows.Forms.dll")
                    {
                        continue;
                    }

                    // Uses the declared type's BaseType, so int or a custom struct passes. Strings
                    // and classes (base Object) and enums (base Enum) do not.
                    Type memberType = (memberInfo.MemberType == MemberTypes.Field)
                        ? (((FieldInfo)memberInfo).FieldType).BaseType
                        : (((PropertyInfo)memberInfo).PropertyType).BaseType;

                    if (memberType == typeof(ValueType))
                    {
                        object value;
                        bool isProperty = false;
                        if (memberInfo is FieldInfo)
                        {
                            value = ((FieldInfo)memberInfo).GetValue(this);
                        }
                        else
                        {
                            value = ((PropertyInfo)memberInfo).GetValue(this, null);
                            isProperty = true;
                        }
                        // A boxed struct is never null here; only an empty Nullable<T> property
                        // gives null and is left out.
                        if (value != null)
                        {
                            // The element is named after the member, for example <Width>, with the
                            // value and its runtime type beneath it.
                            var memberNameNode = parent.CreateElement(memberInfo.Name);
                            var valueNode = parent.CreateElement("Value");
                            var typeNode = parent.CreateElement("Type");

                            // ToString uses the current culture, so numbers and dates follow the
                            // culture's format.
                            valueNode.InnerText = value.ToString();
                            typeNode.InnerText = value.GetType().ToString();

                            memberNameNode.AppendChild(valueNode);
                            memberNameNode.AppendChild(typeNode);
                            if (isProperty)
                            {
                                property.AppendChild(memberNameNode);
                            }
                            else
                            {
                                field.AppendChild(memberNameNode);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // Property and Field are attached even when empty, so Vars always holds both.
            vars.AppendChild(property);
            vars.AppendChild(field);

            mainNode.AppendChild(vars);
            return mainNode;
        }

        /// <summary>
        /// Writes a &lt;ChildCollections&gt; node under parentTo. It lists every public
        /// EntityCollection property of type, read from targetObject, whose name contains
        /// "Relations" or that carries MapCollectionAttribute. Each entity becomes an &lt;Element
        /// Type="..."&gt; with one &lt;Property PropertyName="..."&gt; per set value. An entity's
        /// own relation collections are written by calling this method again.
        /// </summary>
        protected void CreateChildCollectionDataXml(XmlDocument doc, XmlNode parentTo, Type type, object targetObject)
        {
            XmlNode childCollectionsNode = doc.CreateElement("ChildCollections");
            foreach (PropertyInfo childCollectionProp in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (typeof(EntityCollection).IsAssignableFrom(childCollectionProp.PropertyType) && (childCollectionProp.Name.Contains("Relations") || childCollectionProp.IsDefined(typeof(Ralnevio.Jacar.Data.Mapping.MapCollectionAttribute), false)))
                {
                    // Properties marked FakePropertyAttribute are left out even when they pass the
                    // filter above.
                    if (childCollectionProp.IsDefined(typeof(FakePropertyAttribute), false))
                        continue;
                    object value = childCollectionProp.GetValue(targetObject, null);
                    // A null collection fails this check and writes no <Collection> node.
                    if (value is EntityCollection)
                    {
                        XmlNode collectionNode = doc.CreateElement("Collection");
                        XmlAttribute nameAttr = doc.CreateAttribute("Name");
                        nameAttr.Value = childCollectionProp.Name;
                        collectionNode.Attributes.SetNamedItem(nameAttr);
                        EntityCollection col = value as EntityCollection;
                        foreach (IEntity entity in col)
                        {
                            XmlNode entityNode = doc.CreateElement("Element");
                            var entityType = entity.GetType();
                            XmlAttribute typeAttr = doc.CreateAttribute("Type");
                            typeAttr.Value = entityType.FullName;
                            entityNode.Attributes.SetNamedItem(typeAttr);
                            // One recursive call writes every qualifying collection of the entity.
                            // It therefore runs only for the first EntityCollection property
                            // found, since further calls would write the same collections again.
                            bool childCollectionsWritten = false;

                            foreach (PropertyInfo entityProp in entityType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                            {
                                try
                                {
                                    // Excluded properties are still written when they also carry
                                    // IgnoreEntityExcludeOnResetAttribute.
                                    if (entityProp.IsDefined(typeof(EntityExcludeAttribute), false))
                                    {
                                        if (!entityProp.IsDefined(typeof(IgnoreEntityExcludeOnResetAttribute), false))                                        
                                            continue;
                                    }
                                    object propValue = entityProp.GetValue(entity, null);
                                    
                                    // Values counted as unset are left out: null, empty text, "-1"
                                    // (for example an ID of -1) and the text "null".
                                    if (propValue == null || string.IsNullOrEmpty(propValue.ToString()) || propValue.ToString() == "-1"
                                        || propValue.ToString() == "null")
                                        continue;
                                    
                                    if (propValue is EntityCollection)
                                    {
                                        if (!childCollectionsWritten)
                                        {
                                            childCollectionsWritten = true;
                                            CreateChildCollectionDataXml(doc, entityNode, entityType, entity);
                                        }
                                    }
                                    else
                                    {
                                        XmlNode propNode = doc.CreateElement("Property");
                                        XmlAttribute nameAttr1 = doc.CreateAttribute("PropertyName");
                                        nameAttr1.Value = entityProp.Name;
                                        propNode.Attributes.SetNamedItem(nameAttr1);

                                        
                                        // A value whose type implements an interface named IEntity
                                        // is written as a reference, for example "EntityID=42". If
                                        // it is not an EntityBase, the cast gives null and the
                                        // catch below drops the property.
                                        if (propValue != null && propValue.GetType().GetInterface("IEntity") != null)
                                        {
                                            EntityBase tempEntity = propValue as EntityBase;
                                            
                                            propNode.InnerText = String.Format("EntityID={0}", tempEntity.ID.Value);
                                        }
                                        else
                                        {
                                            propNode.InnerText = propValue != null ? propValue.ToString() : "";
                                        }

                                        entityNode.AppendChild(propNode);
                                    }
                                }
                                catch (Exception)
                                {                                    
                                }
                            }
                            // The element is appended even when none of its properties were
                            // written.
                            collectionNode.AppendChild(entityNode);
                        }
                        childCollectionsNode.AppendChild(collectionNode);
                    }
                }

                // This call runs once per public property of type. AppendChild moves a node that
                // is already a child, so the node ends up once as parentTo's last child. A type
                // with no public properties gets none.
                parentTo.AppendChild(childCollectionsNode);
            }
        }

        /// <summary>
        /// Ponuka Nastroje pre okna s kravami.
        /// </summary>
        /// <remarks>
        /// Tato vlastnost moze vracat null namiesto akcie, ak pre tyto ucely netreba nic planovat.
        /// </remarks>
        public ToolStripMenuItem StripMenuActions
        {
            // In design mode no service lookup is made. A null result is not cached, so each read
            // tries the lookup again.
            get 
            {
                if (_mnuStripActions == null && !DesignMode)
                {
                    // The service is found by name together with type, so this ToolStripMenuItem
                    // and the CommandBarMenu in MenuActions are separate entries under the same
                    // name.
                    _mnuStripActions = (ToolStripMenuItem)Ralnevio.Jacar.Application.Services.GetService(new ServiceName(typeof(ToolStripMenuItem), "MenuActions"));
                }

                return _mnuStripActions;
            }
        }

        /// <summary>
        /// Ponuka Nastroje pre okna s dokumentmi.
        /// </summary>
        /// <remarks>
        /// Tato vlastnost moze vracat null namiesto akcie, ak pre tyto ucely netreba nic planovat.
        /// </remarks>
        public ToolStripMenuItem StripMenuDocumentActions
        {
            get
            {
                if (_mnuStripDocumentActions == null && !DesignMode)
                {
                    // Same lookup as StripMenuActions, but under the name "DocumentMenuActions".
                    _mnuStripDocumentActions = (ToolStripMenuItem)Ralnevio.Jacar.Application.Services.GetService(new ServiceName(typeof(ToolStripMenuItem), "DocumentMenuActions"));
                }

                return _mnuStripDocumentActions;
            }
        }

        /// <summary>
        /// Ponuka Nastroje pre okna s kravami.
        /// </summary>
        /// <remarks>
        /// Tato vlastnost moze vracat null namiesto akcie, ak pre tyto ucely netreba nic planovat.
        /// </remarks>
        public CommandBarMenu MenuActions
        {
            get 
            {
                // Lazy lookup keyed by CommandBarMenu and "MenuActions"; skipped in design mode
                // and retried while null.
                if (_mnuActions == null && !DesignMode) _mnuActions = (CommandBarMenu)Ralnevio.Jacar.Application.Services.GetService(new ServiceName(typeof(CommandBarMenu), "MenuActions")); 
                return _mnuActions;
            }
        }
        /// <summary>
        /// Ponuka Nastroje pre okna s dokumentmi.
        /// </summary>
        /// <remarks>
        /// Tato vlastnost moze vracat null namiesto akcie, ak pre tyto ucely netreba nic planovat.
        /// </remarks>
        public CommandBarMenu MenuDocumentActions
        {
            get 
            {
                // Lazy lookup keyed by CommandBarMenu and "DocumentMenuActions", following the
                // same rules.
                if (_mnuDocumentActions == null && !DesignMode) _mnuDocumentActions = (CommandBarMenu)Ralnevio.Jacar.Application.Services.GetService(new ServiceName(typeof(CommandBarMenu), "DocumentMenuActions"));
                return _mnuDocumentActions; 
            }
        }

        /// <summary>
        /// Spravca panelov.
        /// </summary>
        protected IPanelService PanelService
        {
            // Not cached: each read asks Locality first and falls back to Application.Services
            // only when Locality returns null.
            get
            {
                IPanelService service = (IPanelService)Locality.GetService(typeof(IPanelService));
                if (service == null) service = (IPanelService)Application.Services.GetService(typeof(IPanelService));
                return service; 
            }
        }

        /// <summary>
        /// Overi, ci mozeme tento panel zavriet. 
        /// </summary>
        /// <param name="canSave">Ak je true, tak panel mozeme aj nemusime zavriet.</param>
        public virtual bool CanClose(bool canSave) { return true; }

        /// <summary>
        /// Zavre panel.
        /// </summary>
        public virtual void Close() 
        {
            // The service is told only about panels in its Panels list, but OnClosed is raised
            // either way.
            if (PanelService.Panels.Contains(this)) PanelService.Closed(this);
            OnClosed(EventArgs.Empty);
        }

        /// <summary>
        /// Aktivuje panel.
        /// </summary>
        public virtual bool Activate() 
        { 
            // The service is notified before the Activated event is raised; the result is always
            // true.
            PanelService.Activated(this);
            OnActivated(EventArgs.Empty);
            return true;
        }
        /// <summary>
        /// An empty hook; derived panels may override it.
        /// </summary>
        public virtual void RestoredAfterCrush()
        {
            
        }

        /// <summary>
        /// Nastava po aktivovani panelu.
        /// </summary>
        public event EventHandler Activated;
    
        /// <summary>
        /// Nastava po odstraneni panelu zo zoznamu panelov.
        /// </summary>
        public event EventHandler Closed;
    
        /// <summary>
        /// IsShowned is set only after the Activated handlers have run.
        /// </summary>
        protected virtual void OnActivated(EventArgs e)
        {
            if (Activated != null) Activated(this, e);                 
            IsShowned = true;
        }

        /// <summary>
        /// Gaining focus rebuilds the shared menus from this panel's items. The ToolStrip menus use
        /// the groups "" and "Document"; the CommandBar menus use their own Group. The flag is
        /// cleared so OnClosed knows the menus still hold this panel's items.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (IsMenuProvider)
            {
                FillActions(StripMenuActions, "");
                FillActions(StripMenuDocumentActions, "Document");

                FillActions(MenuActions);
                FillActions(MenuDocumentActions);
                _actionsCleaned = false;
            }
        }

        /// <summary>
        /// Override and return false to keep a panel from filling or clearing the shared menus on
        /// focus changes.
        /// </summary>
        protected virtual bool IsMenuProvider
        {
            get { return true; }
        }

        /// <summary>
        /// Empties the menu (which hides it and clears Tag), refills it with items of menu.Group
        /// and tidies separators. The menu is shown only when something was added, and Tag marks
        /// this panel as its current filler.
        /// </summary>
        protected void FillActions(CommandBarMenu menu)
        {
            if (menu == null) return;

            CleanActions(menu);
            FillActions(menu.Items, menu.Group);            
            MergeSeparators(menu.Items);
            
            menu.Visible = menu.Items.Count > 0;
            menu.Tag = this;
        }

        /// <summary>
        /// The ToolStrip form of the fill above. Here the group comes from the caller, not from the
        /// menu.
        /// </summary>
        protected void FillActions(ToolStripMenuItem menu, string group)
        {
            if (menu == null) return;

            CleanActions(menu);
            FillActions(menu.DropDownItems, group);
            MergeSeparators(menu.DropDownItems);

            menu.Visible = menu.DropDownItems.Count > 0;
            menu.Tag = this;
        }

        /// <summary>
        /// Vycisti z danej ponuky akcie.
        /// </summary>
        /// <param name="menu">Ponuka.</param>
        public static void CleanActions(CommandBarMenu menu)
        {
            // The one-argument overloads also hide the menu and clear its Tag.
            CleanActions(menu, true);
        }

        /// <summary>
        /// Vycisti z danej ponuky akcie.
        /// </summary>
        /// <param name="menu">Ponuka.</param>
        public static void CleanActions(ToolStripMenuItem menu)
        {
            CleanActions(menu, true);
        }
        /// <summary>
        /// Vycisti z danej ponuky akcie.
        /// </summary>
        /// <param name="menu">Ponuka.</param>
        /// <param name="updateVisibleState">Ak je true, aktualizuje Visible pre menu na false.</param>
        public static void CleanActions(ToolStripMenuItem menu, bool updateVisibleState)
        {
            // Items are first copied into a list, so they can still be disposed after
            // DropDownItems.Clear removes them. Each submenu is emptied and hidden first. The
            // Click handler that GetToolStripAction attached for a JacarAction tag is removed
            // before the item is disposed.
            if (menu == null) return;

            System.Collections.ArrayList list = new ArrayList();
            foreach (ToolStripItem item in menu.DropDownItems)
            {
                list.Add(item);
                if (item is ToolStripMenuItem) CleanActions(item as ToolStripMenuItem, true);

                if (item is ToolStripMenuItem && item.Tag is JacarAction)
                {
                    (item as ToolStripMenuItem).Click -= (item.Tag as JacarAction).Handler;
                }
                item.Tag = null;
            }
            menu.DropDownItems.Clear();
            foreach (ToolStripItem item in list) item.Dispose();

            if (updateVisibleState)
            {
                menu.Visible = false;
                menu.Tag = null;                
            }
        }

        /// <summary>
        /// Vycisti z danej ponuky akcie.
        /// </summary>
        /// <param name="menu">Ponuka.</param>
        /// <param name="updateVisibleState">Ak je true, aktualizuje Visible pre menu na false.</param>
        public static void CleanActions(CommandBarMenu menu, bool updateVisibleState)
        {
            // The CommandBar form of the method above. Here the items are disposed before the
            // collection is cleared.
            if (menu == null) return;

            System.Collections.ArrayList list = new ArrayList();                       
            foreach (CommandBarItem item in menu.Items)
            {
                list.Add(item);
                if (item is CommandBarMenu) CleanActions(item as CommandBarMenu, true);

                if (item is CommandBarButton && item.Tag is JacarAction)
                {
                    (item as CommandBarButton).Click -= (item.Tag as JacarAction).Handler;
                }
                item.Tag = null;
            }

            foreach (CommandBarItem item in list) item.Dispose();
            menu.Items.Clear();

            if (updateVisibleState)
            {                
                menu.Visible = false;
                menu.Tag = null;
            }
        }

        /// <summary>
        /// Empties the CommandBar menu when one was found, otherwise the ToolStrip menu. Setting
        /// the flag tells OnClosed that no further cleanup is needed.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);            
            if (IsMenuProvider)
            {
                if (MenuActions != null) CleanActions(MenuActions); else CleanActions(StripMenuActions);
                if (MenuDocumentActions != null) CleanActions(MenuDocumentActions); else CleanActions(StripMenuDocumentActions);
                _actionsCleaned = true;
            }
        }

        /// <summary>
        /// After the Closed handlers run, a panel that lost focus without OnLeave emptying the
        /// menus empties them now. Without this, the menus would keep items tagged with a closed
        /// panel.
        /// </summary>
        protected virtual void OnClosed(EventArgs e)
        {
           
            if (IsDisposed) // panel.Dispose() nie je preddefinovane pre IPanel
                return;
            if (Closed != null) Closed(this, e);
            if (!Focused && !_actionsCleaned) OnLeave(e);
        }

        /// <summary>
        /// Hides separators so that none stays leading, doubled or trailing. For example, [Sep, A,
        /// Sep, Sep, B, Sep] leaves A, Sep, B visible. The first Sep has no visible item before it,
        /// the third follows a separator, and the last is hidden at the end. Hidden items do not
        /// count as content.
        /// </summary>
        private void MergeSeparators(ToolStripItemCollection items)
        {
            bool isPreviousHidden = true;
            ToolStripSeparator lastVisibleSeparator = null;
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripSeparator)
                {
                    item.Visible = !isPreviousHidden;
                    if (item.Visible) lastVisibleSeparator = (ToolStripSeparator)item;
                    isPreviousHidden = true;
                }
                else
                {
                    if (item.Visible)
                    {
                        isPreviousHidden = false;
                        lastVisibleSeparator = null;
                    }
                }
            }

            if (lastVisibleSeparator != null)
                lastVisibleSeparator.Visible = false;
        }

        /// <summary>
        /// The same separator pass for CommandBar items.
        /// </summary>
        private void MergeSeparators(CommandBarItemCollection items)
        {
            bool isPreviousHidden = true;
            CommandBarItem lastVisibleSeparator = null;
            foreach (CommandBarItem item in items)
            {
                if (item is CommandBarSeparator)
                {
                    item.Visible = !isPreviousHidden;
                    if (item.Visible) lastVisibleSeparator = item;
                    isPreviousHidden = true;
                }
                else
                {
                    if (item.Visible)
                    {
                        isPreviousHidden = false;
                        lastVisibleSeparator = null;
                    }
                }
            }

            if (lastVisibleSeparator != null)
                lastVisibleSeparator.Visible = false;
        }       
        #region Akcie

        /// <summary>
        /// Empties and disposes the submenu items made by GetToolStripAction before the base
        /// control is disposed; Distinct disposes each one only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _menuItemsCreated.Distinct().ToList().ForEach(menu => { CleanActions(menu); menu.Dispose(); });
            base.Dispose(disposing);
        }
        /// <summary>
        /// Fills the list with items of the default "" group.
        /// </summary>
        public virtual void FillActions(CommandBarItemCollection actions)
        {
            FillActions(actions, "");
        }
        /// <summary>
        /// Walks ToolbarItems in order and adds a new menu item for each ButtonItem and a new
        /// separator for each SeparatorItem whose Group equals group. Other kinds of layout item
        /// are ignored. Each call creates new items, so callers empty the menu first.
        /// </summary>
        public virtual void FillActions(ToolStripItemCollection actions, string group)
        {
            foreach (LayoutItem buttonItem in ToolbarItems)
            {
                ButtonItem bItem = buttonItem as ButtonItem;
                if (bItem != null && bItem.Group == group)
                {
                    var item = GetToolStripButton(bItem);
                    if (item != null && !actions.Contains(item)) actions.Add(item);
                }
                SeparatorItem sItem = buttonItem as SeparatorItem;
                if (sItem != null && sItem.Group == group)
                {
                    var item = new ToolStripSeparator();
                    if (item != null && !actions.Contains(item)) actions.Add(item);
                }
            }
        }
        /// <summary>
        /// The CommandBar form of the fill above; buttons are built by GetAction.
        /// </summary>
        public virtual void FillActions(CommandBarItemCollection actions, string group)
        {
            foreach (LayoutItem buttonItem in ToolbarItems)
            {
                ButtonItem bItem = buttonItem as ButtonItem;
                if (bItem != null && bItem.Group == group)
                {
                    CommandBarItem item = GetAction(bItem);
                    if (item != null && !actions.Contains(item)) actions.Add(item);
                }
                SeparatorItem sItem = buttonItem as SeparatorItem;
                if (sItem != null && sItem.Group == group)
                {
                    CommandBarSeparator item = new CommandBarSeparator();
                    if (item != null && !actions.Contains(item)) actions.Add(item);
                }
            }            
        }

        /// <summary>
        /// Submenus built by GetToolStripAction; Dispose empties and disposes them.
        /// </summary>
        private List<ToolStripMenuItem> _menuItemsCreated = new List<ToolStripMenuItem>();

        /// <summary>
        /// Builds a menu item for a JacarAction. A separator action gives a separator. A leaf
        /// action or a disabled one gives a plain item wired to action.Handler. Otherwise the item
        /// becomes a submenu without a click handler, built from the sub-actions whose ShowInMenu
        /// is true. Tag holds the action so CleanActions can remove the handler.
        /// </summary>
        protected virtual ToolStripItem GetToolStripAction(JacarAction action)
        {
            if (action.Separator)
                return new ToolStripSeparator();

            ToolStripMenuItem resultitem = null;
            if (action.Items.Count == 0 || action.Enabled == false)
            {
                resultitem = new ToolStripMenuItem(action.Text);
                resultitem.Click += action.Handler;                
            } else
            {
                var item = new ToolStripMenuItem(action.Text);
                foreach (JacarAction subaction in action.Items)
                {
                    if (!subaction.ShowInMenu)
                        continue;
                    item.DropDownItems.Add(GetToolStripAction(subaction));
                }
                _menuItemsCreated.Add(item);
                resultitem = item;
            }

            resultitem.Image = action.Image;
            resultitem.Tag = action;
            resultitem.Enabled = action.Enabled;
            resultitem.Visible = action.Visible;
            

            return resultitem;
        }
        

        /// <summary>
        /// Tag holds the ButtonItem so MActionPerformClick can find it; an empty Text falls back to
        /// Description.
        /// </summary>
        protected virtual ToolStripItem GetToolStripButton(ButtonItem bItem)
        {
            ToolStripItem button = new ToolStripMenuItem() { Text = bItem.Text };
            button.Click += MActionPerformClick;
            if (bItem.Text == null || bItem.Text == "") button.Text = bItem.Description;
            button.Image = bItem.Image;
            button.Tag = bItem;
            button.Enabled = bItem.Enabled;            
            button.Visible = bItem.Visible;            
            return button;
        }
        /// <summary>
        /// The CommandBar form of GetToolStripButton, with the click handler passed to the
        /// constructor.
        /// </summary>
        protected virtual CommandBarItem GetAction(ButtonItem bItem)
        {
            CommandBarButton button = new CommandBarButton(bItem.Text, MActionPerformClick);
            if (bItem.Text == null || bItem.Text == "") button.Text = bItem.Description;
            button.Image = bItem.Image;
            button.Tag = bItem;
            button.Enabled = bItem.Enabled;
            button.Visible = bItem.Visible;
            return button;   
        }
        /// <summary>
        /// The shared click handler for menu items from both forms. It passes the click to the
        /// tagged ButtonItem and ignores a sender without one.
        /// </summary>
        private void MActionPerformClick(object sender, EventArgs e)
        {
            ButtonItem bItem = null;
            if (sender is ToolStripItem) bItem = (sender as ToolStripItem).Tag as ButtonItem;
            if (sender is CommandBarButton) bItem = (sender as CommandBarButton).Tag as ButtonItem;
            if (bItem == null) return;

            bItem.PerformClick(e);            
        }
        #endregion

        /// <summary>
        /// Informacia o tom, ze sa vymazali akcie. Inac sa FwL zacyklila pri reentrancii.
        /// </summary>
        private bool _actionsCleaned = false;

        /// <summary>
        /// Forwards the IWindow event to the control's own TextChanged, so IWindow subscribers are
        /// told when Text changes.
        /// </summary>
        event EventHandler IWindow.TextChanged
        {
            add
            {
                base.TextChanged += value;
            }
            remove
            {
                base.TextChanged -= value;
            }
        }
    }
}
