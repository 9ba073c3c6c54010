/*
 * Generates localization text for entity types, their enums, shared property names and operations,
 * either as resx data entries or as HTML description blocks depending on isHtml. Display names and
 * descriptions are read from a template XmlDocument whose entries sit at /root/data[@name]/value.
 * A missing key is rendered as its name in escaped angle brackets. TranslateType fills two
 * caller-owned lists as it runs: enum types, and property names found only under the shared key.
 * The caller then passes each enum to TranslateEnum and the name list to
 * TranslateCommonProperties, so TranslateType has to run over the types before those two calls.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Xml;
using System.Text;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Class that produces translation text for resource manager on the base of passed entity descriptors and template resource
  /// </summary>
  public sealed class TricepsTranslationBuilder
  {
    #region constructors
    /// <summary>
    /// Holds only static members, so no instances are created.
    /// </summary>
    private TricepsTranslationBuilder()
    {
    }
    #endregion

    #region constants
    /// <summary>
    /// The templates are String.Format patterns. The resx forms use only the leading arguments, so
    /// descriptions and property type labels reach only the HTML output.
    /// </summary>
    private const string TypeResxTemplate=
@"
  <!-- ******************** {0} ******************** -->
  <data name=""$.Entities.{0}"">
    <value>{1}</value>
  </data>
";

    private const string TypeHtmlTemplate=
@"    
    <div class='triceps_type_sysname'>{0}</div>
    <div class='triceps_type_name'>{1}</div>  
    <div class='triceps_type_description'>{2}</div>
";

    private const string PropertyResxTemplate=
@"
  <data name=""$.Entities.{0}.Properties.{1}"">
    <value>{2}</value>
  </data>
";

    /// <summary>
    /// {3} carries the type label and {4} the description, matching the argument order in
    /// TranslateType.
    /// </summary>
    private const string PropertyHtmlTemplate=
@"  
      <div class='triceps_property'>        
        <div class='triceps_property_sysname'>{0}.{1}</div>
        <div class='triceps_property_type'>{3}</div>
        <div class='triceps_property_name'>{2}</div>    
        <div class='triceps_property_description'>{4}</div>
      </div>";

    private const string StateResxTemplate=
@"
  <data name=""$.Entities.{0}.States.{1}"">
    <value>{2}</value>
  </data>
";

    private const string StateHtmlTemplate=
@"  
      <div class='triceps_state'>
        <div class='triceps_type_sysname'>{0}</div>
        <div class='triceps_state_sysname'>{1}</div>
        <div class='triceps_state_name'>{2}</div>
      </div>";

    private const string OperationResxTemplate=
@"
  <data name=""$.Entities.{0}.Operations.{1}"">
    <value>{2}</value>
  </data>
";

    private const string OperationHtmlTemplate=
@"  
      <div class='triceps_operation'>
        <div class='triceps_type_sysname'>{0}</div>
        <div class='triceps_operation_sysname'>{1}</div>
        <div class='triceps_operation_name'>{2}</div>
      </div>";

    private const string EnumResxTemplate=
@"
  <data name=""$.Enums.{0}.Fields.{1}"">
    <value>{2}</value>
  </data>
";

    private const string EnumHtmlTemplate=
@"  
  <div class='triceps_enum'>
    <div class='triceps_enum_sysname'>{0}</div>
    <div class='triceps_enumvalue_sysname'>{1}</div>
    <div class='triceps_enumvalue_name'>{2}</div>
  </div>";

    private const string CommonPropertyResxTemplate =
@"
  <data name=""$.Entities.Properties.{0}"">
    <value>{1}</value>
  </data>
";

    private const string CommonPropertyHtmlTemplate =
@"  
  <div class='triceps_property'>
    <div class='triceps_property_sysname'>{0}</div>
    <div class='triceps_property_name'>{1}</div>
  </div>";


    #endregion
    #region public methods
    public static string Header()
    {
      return "";
    }

    public static string TranslateType(EntityDescriptor descriptor, XmlDocument template, ArrayList enums, ArrayList common, bool isHtml)
    {
      StringBuilder builder=new StringBuilder();
      string xpath=String.Format("/root/data[@name='$.Entities.{0}']/value", descriptor.Name);
      XmlNode node=template.SelectSingleNode(xpath);
      string name;
      string description="";
      // Takes the template markup as-is via InnerXml. The fallback escapes its angle brackets so
      // it stays valid inside both XML and HTML.
      if (node!=null) name=node.InnerXml;
      else name="&lt;"+descriptor.Name+"&gt;";

      if (isHtml)
      {
          // The id equals the type name, which is the anchor that property type links target with
          // "#Name".
          builder.AppendFormat("  <div class='triceps_type' id='{0}'>", descriptor.Name); //type start
      }

      xpath=String.Format("/root/data[@name='$.Entities.{0}.Description']/value", descriptor.Name);
      node=template.SelectSingleNode(xpath);
      if (node!=null)
      {
        description=node.InnerXml;
      }
      builder.AppendFormat(isHtml?TypeHtmlTemplate:TypeResxTemplate, descriptor.Name, name, description);

      if (isHtml)
      {
          builder.Append("    <div class='triceps_properties'>"); //properties start
      }
      
      // Properties whose VisibilityStyle has none of its three lowest bits set are skipped by the
      // check inside the loop. Each remaining property yields one entry.
      foreach (EntityPropertyDescriptor classProperty in descriptor.GetProperties())
      {
        // Do not get system properties
        if ((((int)classProperty.VisibilityStyle) & 7) == 0)
          {
            continue;
          }

        // The name lookup tries the type-specific key first, then the shared
        // "$.Entities.Properties.{name}" key. Only a hit on the shared key records the name in
        // common, and only once, so TranslateCommonProperties later emits that entry a single
        // time.
        xpath=String.Format("/root/data[@name='$.Entities.{0}.Properties.{1}']/value", descriptor.Name, classProperty.Name);
        node=template.SelectSingleNode(xpath);
        if (node!=null) name=node.InnerXml;
        else {
          xpath = String.Format("/root/data[@name='$.Entities.Properties.{0}']/value", classProperty.Name);
          node = template.SelectSingleNode(xpath);
          if (node != null) 
          {
            if (!common.Contains(classProperty.Name)) common.Add(classProperty.Name);
            name = node.InnerXml;
          }
          else {
        
            name="&lt;"+classProperty.Name+"&gt;";
          }
        }

        // The description uses the same two-level lookup but records nothing. It is reset to empty
        // when neither key exists, so the previous property's text is not carried over.
        xpath=String.Format("/root/data[@name='$.Entities.{0}.Properties.{1}.Description']/value", descriptor.Name, classProperty.Name);
        node=template.SelectSingleNode(xpath);
        if (node!=null) {
          description=node.InnerXml;
        } else {
          xpath = String.Format("/root/data[@name='$.Entities.Properties.{0}.Description']/value", classProperty.Name);
          node = template.SelectSingleNode(xpath);
          if (node != null) {
            description = node.InnerXml;
          }else {
            description = "";
          }
        }
        
        // Types whose namespace contains "Core.Entities" become links to the anchor that
        // TranslateType writes for that type. Other types are shown by name only.
        string pType = String.Format(classProperty.PropertyType.Namespace.Contains("Core.Entities") ?
          "<a href='#{0}'>{0}</a>" : "{0}", classProperty.PropertyType.Name);

        builder.AppendFormat(isHtml?PropertyHtmlTemplate:PropertyResxTemplate, 
          descriptor.Name, 
          classProperty.Name, 
          name, 
          pType, 
          description);

        // Each enum type is collected once, for the caller to pass to TranslateEnum.
        if (classProperty.PropertyType.IsEnum) 
          {
            if (!enums.Contains(classProperty.PropertyType)) enums.Add(classProperty.PropertyType);
          }
      }
      if (isHtml)
      {
          builder.Append("    </div>\r\n"); //properties stop
      }
      // Workflow entities also list states and operations, read from the classes nested as
      // TricepsWorkflow.{TypeName}.States and .Operations. Those classes must be resolvable by
      // Type.GetType from this "+" nested name, which carries no assembly qualifier.
      if (typeof(EntityWorkflowBase).IsAssignableFrom(descriptor.Type))
      {
          if (isHtml)
          {
              builder.Append("    <div class='triceps_states'>");
          }
          Type states =Type.GetType(String.Format("{0}+{1}+States", typeof(TricepsWorkflow).FullName, descriptor.Type.Name));
          Type operations=Type.GetType(String.Format("{0}+{1}+Operations", typeof(TricepsWorkflow).FullName, descriptor.Type.Name));

          // Each public static field must hold a string. Its value, not the field name, forms the
          // resource key.
          foreach (FieldInfo property in states.GetFields(BindingFlags.Public|BindingFlags.Static))
          {
            FieldInfo field=property;
            string fieldName=(string)field.GetValue(null);
            xpath=String.Format("/root/data[@name='$.Entities.{0}.States.{1}']/value", descriptor.Name, fieldName);
            node=template.SelectSingleNode(xpath);
            if (node!=null) name=node.InnerXml;
            else name="&lt;"+fieldName+"&gt;";
            builder.AppendFormat(isHtml?StateHtmlTemplate:StateResxTemplate, descriptor.Name, fieldName, name);
          }
          if (isHtml)
          {
              builder.Append("    </div>\r\n"); //states stop
          }
          if (isHtml)
          {
              builder.Append("    <div class='triceps_operations'>");
          }
          // Works like the states loop, using the Operations class and the Operations key segment.
          foreach (FieldInfo property in operations.GetFields(BindingFlags.Public|BindingFlags.Static))
          {
            FieldInfo field=property;
            string fieldName=(string)field.GetValue(null);
            xpath=String.Format("/root/data[@name='$.Entities.{0}.Operations.{1}']/value", descriptor.Name, fieldName);
            node=template.SelectSingleNode(xpath);
            if (node!=null) name=node.InnerXml;
            else name="&lt;"+fieldName+"&gt;";
            builder.AppendFormat(isHtml?OperationHtmlTemplate:OperationResxTemplate, descriptor.Name, fieldName, name);
          }
          if (isHtml)
          {
              builder.Append("    </div>\r\n"); //operations stop
          }
      }
      if (isHtml)
      {
          builder.Append("  </div>\r\n"); //type stop
      }
      return builder.ToString();
    }
    #endregion

    /// <summary>
    /// Emits one entry per enum member. In resx form the output starts with a banner comment naming
    /// the enum.
    /// </summary>
    public static string TranslateEnum(Type type, XmlDocument template, bool isHtml)
    {
      StringBuilder builder=new StringBuilder();
      if (!isHtml)
      {
          builder.AppendFormat("<!-- ******************** {0} ******************** -->", type.Name);
      }

      foreach (FieldInfo property in type.GetFields())
      {
          FieldInfo field= property;
          // For an enum, GetFields also returns the instance field that stores the underlying
          // value. This check skips it, so only the members are listed.
          if (!field.IsStatic) continue;
          string xpath=String.Format("/root/data[@name='$.Enums.{0}.Fields.{1}']/value", type.Name, field.Name);
          XmlNode node=template.SelectSingleNode(xpath);
          string name;
          if (node!=null) name=node.InnerXml;
          else name="&lt;"+field.Name+"&gt;";
          builder.AppendFormat(isHtml?EnumHtmlTemplate:EnumResxTemplate, type.Name, field.Name, name);
      }
      return builder.ToString();
    }

    /// <summary>
    /// Emits the shared property entries for the names TranslateType collected. Every name must
    /// have a shared entry in the template, which holds for names added there, because
    /// TranslateType adds a name only after finding that entry.
    /// </summary>
    public static string TranslateCommonProperties(ArrayList common, XmlDocument template, bool isHtml)
    {
      StringBuilder builder = new StringBuilder();
      if (!isHtml)
      {
        builder.AppendFormat("<!-- ******************** COMMON PROPERTIES ******************** -->");
      }

      foreach (string item in common)
      {
        string xpath = String.Format("/root/data[@name='$.Entities.Properties.{0}']/value", item);
        XmlNode node = template.SelectSingleNode(xpath);
        builder.AppendFormat(isHtml ? CommonPropertyHtmlTemplate : CommonPropertyResxTemplate, item, node.InnerXml);
      }
      return builder.ToString();
    }

    #region public methods
    public static string TranslateOperation(string operation, XmlDocument template, bool isHtml)
    {
      StringBuilder builder=new StringBuilder();
      // The operation string is used as the complete resource key, with no prefix added, and the
      // output is always in resx form.
      string xpath=String.Format("/root/data[@name='{0}']/value", operation);
      XmlNode node=template.SelectSingleNode(xpath);
      string name;
      if (node!=null) name=node.InnerXml;
      else name="&lt;"+operation+"&gt;";
      builder.AppendFormat(@"
  <data name=""{0}"">
    <value>{1}</value>
  </data>
", operation, name);
      return builder.ToString();
    }
    #endregion
  }
}
