/*
 * Builds an HTML help page that lists every script-visible action and writes it into an MSHTML
 * document. WritePage adds a stylesheet, with body text alignment flipped for right-to-left
 * layouts, and sets the body to ScriptPageText, which is built once and cached until Reset clears
 * it. The builder collects root group names from the ActionsSorted list and adds an "other"
 * bucket. For each group it emits a collapsible heading and a hidden section holding each matching
 * action's name, documentation and VB syntax. For actions whose signatures pass the type checks,
 * GenerateHTML adds an optional test form and an example snippet; double actions get a second
 * block for their second method.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.ExtensionPlugins.Html;
using VideoOS.RemoteClient.Application.Scripting;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.resources;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
  /// <summary>
  /// Implement a page for object model
  /// </summary>
  public class AboutScriptHtmlPage : AboutHtmlPageBase
  {
    /// <summary>
    /// This style is used by ViewItems and is withoug margins - left and top
    /// </summary>
    private static readonly string _style =
      @"BODY { color: #000000; background-color: white; font-family: Verdana; margin-left: 0px; margin-top: 0px; text-align:left; } 
#content { margin-left: 30px; font-size: .70em; padding-bottom: 2em; } 
A:link { color: #336699; font-weight: bold; text-decoration: underline; } 
A:visited { color: #6699cc; font-weight: bold; text-decoration: underline; } 
A:active { color: #336699; font-weight: bold; text-decoration: underline; } 
A:hover { color: cc3300; font-weight: bold; text-decoration: underline; } 
P { color: #000000; margin-top: 0px; margin-bottom: 12px; font-family: Verdana; } 
pre { background-color: #e5e5cc; padding: 5px; font-family: Arial; font-size: 8pt; margin-top: -5px; border: 1px #f0f0e0 solid; } 
td { color: #000000; font-family: Verdana; font-size: .7em; } 
h1 { color: #003366; margin-left: -15px; } 
h2 { font-size: 1.5em; font-weight: bold; margin-top: 25px; margin-bottom: 10px; border-top: 1px solid #003366; margin-left: -15px; color: #003366; } 
h3 { font-size: 1.1em; color: #000000; margin-left: -15px; margin-top: 10px; margin-bottom: 10px; } 
ul { margin-top: 10px; margin-left: 20px; } 
ol { margin-top: 10px; margin-left: 20px; } 
li { margin-top: 10px; color: #000000; } 
font.value { color: darkblue; font: bold; } 
font.key { color: darkgreen; font: bold; } 
#.heading1 { color: #ffffff; font-family: Tahoma; font-size: 26px; font-weight: normal; background-color: #003366; margin-top: 0px; margin-bottom: 0px; margin-left: -30px; padding-top: 10px; padding-bottom: 3px; padding-left: 15px; width: 105%; } 
.button { background-color: #dcdcdc; font-family: Verdana; font-size: 1em; border-top: #cccccc 1px solid; border-bottom: #666666 1px solid; border-left: #cccccc 1px solid; border-right: #666666 1px solid; } 
.frmheader { color: #000000; background: #dcdcdc; font-family: Verdana; font-size: .7em; font-weight: normal; border-bottom: 1px solid #dcdcdc; padding-top: 2px; padding-bottom: 2px; } 
.frmtext { font-family: Verdana; font-size: .7em; margin-top: 8px; margin-bottom: 0px; margin-left: 32px; } 
.frmInput { font-family: Verdana; font-size: 1em; } 
.function { margin-bottom: 30px; border-bottom: 1px solid #003366; } 
.intro { margin-left: -15px; } 
";
    /// <summary>
    /// Cached page markup; null means the next read of ScriptPageText rebuilds it.
    /// </summary>
    private string _scriptPageText;
    /// <summary>
    /// Cached, sorted action list; the page builder clears it before each rebuild so the list
    /// reflects the current ActionsManager.Actions.
    /// </summary>
    List<ActionBase> _sortedActions;

    public AboutScriptHtmlPage()
    {
    }

    public override string Name => "script";
    /// <summary>
    /// Read only while the page is being built: when true, GenerateHTML adds input fields and an
    /// invoke button. Changing it after a build has no effect until Reset clears the cached text.
    /// </summary>
    public override bool AddScript { get; set; }

    /// <summary>
    /// Write object model in page
    /// </summary>
    /// <param name="doc">Document is IHTMLDocument2</param>
    public override void WritePage(object doc)
    {
      // Any other document type is ignored and nothing is written.
      if (doc is mshtml.IHTMLDocument2 htmlDocument)
      {
        var styleObject = htmlDocument.createStyleSheet(null, 0);
        // AdjustFlowDirection always reads the static _style, so the argument passed here only
        // matches what it would use anyway.
        styleObject.cssText = AdjustFlowDirection(_style);
        // The first read builds the whole page; later reads reuse the cached string.
        htmlDocument.body.innerHTML = this.ScriptPageText;
      }
    }

    public override void Reset()
    {
      // The next WritePage rebuilds the page, and with it the sorted action list, picking up
      // changes to actions or to AddScript.
      _scriptPageText = null;
    }

    IList<ActionBase> ActionsSorted
    {
      get
      {
        // Built lazily; entries that are not ActionBase are dropped by OfType, and the rest are
        // ordered by FullName with the default string comparer.
        if (_sortedActions == null)
        {
          _sortedActions = new List<ActionBase>(
            from a in ActionsManager.Actions.OfType<ActionBase>()
            orderby a.FullName
            select a);
        }
        return _sortedActions;
      }
    }

    /// <summary>
    /// Create HTML text
    /// </summary>
    string ScriptPageText
    {
      get
      {
        if (_scriptPageText == null)
        {
          // Forces ActionsSorted to query ActionsManager again for this rebuild.
          _sortedActions = null;
          // The same VB engine produces both the call expression used for the test form and
          // example and the full syntax shown in each pre block.
          ScriptEngine scriptEngine = new ()
          {
            ScriptLanguage = ScriptEngine.ScriptLaungauges.VB
          };

          StringBuilder sb = new StringBuilder();
          sb.Append("<div id=\"content\">");

          // Hidden buffer for the copy button below: the button puts the document's markup here,
          // then copies it to the clipboard through a text range.
          sb.Append("<textarea id='holdtext' STYLE='display:none;'></textarea>");

          sb.AppendFormat(CultureInfo.CurrentCulture, "<p class=\"heading1\">{0}</p><br>", Strings.htmlSmartClientScripting);
          sb.AppendFormat(CultureInfo.CurrentCulture, "<input type=button value='{0}' class=\"button\" style='font-size: xx-small;' onclick='", Strings.htmlCopy);
          sb.Append("holdtext.innerText = document.documentElement.innerHTML; Copied = holdtext.createTextRange(); Copied.execCommand(\"Copy\");");
          sb.Append("' >");
          // Root group names in first-seen order of the sorted actions, without duplicates; this
          // order becomes the page's section order.
          IList<string> groups = new List<string>();
          foreach (ActionBase action in this.ActionsSorted)
          {
            if (!action.ApiVisible)
            {
              continue;
            }

            IActionGroup group = action.Group;
            // A group with None as parent, is Root
            for (IActionGroup g = group; g != null; g = g.ParentGroup)
            {
              group = g;
            }
            // Actions without a group add nothing here; they are shown under the "other" bucket
            // added below.
            if (group != null)
            {
              if (!groups.Contains(group.Name))
              {
                groups.Add(group.Name);
              }
            }
          }
          // Always added last, even when every action has a group; in that case its section shows
          // the empty-group text.
          groups.Add(Strings.htmlOther);

          foreach (string group in groups)
          {
            string gname = ActionGroupManager.GetGroup(group).Heading;
            // Without a heading, the raw group name followed by the functions label is shown
            // instead.
            if (gname != "")
            {
              // Clicking the heading toggles the div whose id is the group name, relying on the
              // page script resolving element ids as global names. Each section starts hidden
              // (display: none).
              sb.AppendFormat(CultureInfo.CurrentCulture, "<h1 style=\"cursor:hand;\" onclick=\"if ({0}.style.display=='none') {0}.style.display='inline'; else {0}.style.display='none';\">{1}</h1>", group, gname);
            }
            else
            {
              sb.AppendFormat(CultureInfo.CurrentCulture, "<h1 style=\"cursor:hand;\" onclick=\"if ({0}.style.display=='none') {0}.style.display='inline'; else {0}.style.display='none';\">{0} {1}</h1>", group, Strings.htmlFunctions);
            }
            sb.AppendFormat(CultureInfo.CurrentCulture, "<div id={0} class=\"function\" style=\"display: none;\">", group);
            // Stays true when no action in this group passes the filters, so the empty-group
            // notice is written after the loop.
            bool allAreNull = true;
            foreach (ActionBase action in this.ActionsSorted)
            {
              if (!action.ApiVisible)
              {
                continue;
              }

              IActionGroup g = action.Group;
              // A group with None as parent, is Root
              for (IActionGroup parent = g; parent != null; parent = parent.ParentGroup)
              {
                g = parent;
              }
              // && binds tighter than ||, so an action matches either by its root group name or,
              // when it has no group, by the "other" bucket.
              if (g != null && g.Name == group || g == null && group == Strings.htmlOther)
              {
                bool exportAsScriptFunction = true;
                // Maps parameter names to reflection info; GenerateHTML looks up each name from
                // the generated call to choose parseInt or parseFloat.
                IDictionary<string, System.Reflection.ParameterInfo> map = new Dictionary<string, System.Reflection.ParameterInfo>();
                foreach (System.Reflection.ParameterInfo par in action.MethodInfo.GetParameters())
                {
                  map[par.Name] = par;
                  // Chek that Type for all parameters are
                  //   ISSupportedScript actions
                  //   types supported easily by scripting engine
                  //   optional parameters
                  if (par.ParameterType != typeof(string) &&
                      par.ParameterType != typeof(decimal) &&
                      par.ParameterType != typeof(int) &&
                      par.ParameterType != typeof(float) &&
                      par.ParameterType != typeof(double) &&
                      par.ParameterType != typeof(byte) &&
                      par.ParameterType != typeof(bool) &&
                      !par.IsOptional)
                  {
                    exportAsScriptFunction = false;
                  }
                }
                // Check that return type is also supported
                if (action.MethodInfo.ReturnType != typeof(int) &&
                    action.MethodInfo.ReturnType != typeof(float) &&
                    action.MethodInfo.ReturnType != typeof(double) &&
                    action.MethodInfo.ReturnType != typeof(byte) &&
                    action.MethodInfo.ReturnType != typeof(DateTime) &&
                    action.MethodInfo.ReturnType != typeof(string) &&
                    action.MethodInfo.ReturnType != typeof(decimal) &&
                    action.MethodInfo.ReturnType != typeof(bool) &&
                    action.MethodInfo.ReturnType != typeof(void))
                {
                  exportAsScriptFunction = false;
                }
                allAreNull = false;

                DoubleActionBase doubleActionBase = action as DoubleActionBase;
                // When the display name differs, the h2 shows Name and an h4 shows DisplayName,
                // labelled as the first option for double actions.
                if (action.DisplayName != action.Name)
                {
                  string secondOption = "";
                  if (doubleActionBase != null)
                  {
                    secondOption = Strings.Option1;
                  }

                  sb.AppendFormat(CultureInfo.CurrentCulture, "<h2>{1}</h2><h4>{0} {2}</h4>", action.DisplayName, action.Name, secondOption);
                }
                else
                {
                  sb.AppendFormat(CultureInfo.CurrentCulture, "<h2>{0}</h2>", action.Name);
                }
                sb.Append("<p class=\"intro\"></p>");

                if (!string.IsNullOrEmpty(action.Documentation))
                {
                  sb.AppendFormat(CultureInfo.CurrentCulture, "<h3>{0}</h3>", Strings.htmlPurpose);
                  // Documentation is appended as-is, so any markup in it is rendered as HTML.
                  sb.Append(action.Documentation);
                }

                if (exportAsScriptFunction)
                {
                  // Only the text before the first ';' is kept as the call expression.
                  // GenerateHTML expects it to contain '(' and parameter names separated by ", "
                  // that are keys in map.
                  string actionCode = scriptEngine.CreateMethodFromAction(action, false).Split(';')[0];
                  GenerateHTML(sb, action, map, actionCode);
                }

                sb.Append("<h3>Syntax</h3>");
                sb.Append("<pre>");
                // The syntax block is written for every matching action, including those that
                // failed the type checks.
                sb.Append(
                  scriptEngine.CreateMethodFromAction(action, true));
                sb.Append("</pre>");


                /* ----------------------------------------------------------------------
                 * If DoubleAction than present option 2 also
                 * ----------------------------------------------------------------------
                 */

                if (doubleActionBase != null)
                {

                  if (action.DisplayName != action.Name)
                  {
                    string secondOption = "";
                    if (doubleActionBase != null)
                    {
                      secondOption = Strings.Option2;
                    }

                    sb.AppendFormat(CultureInfo.CurrentCulture, "<h4>{0} {1}</h4>", action.DisplayName, secondOption);
                  }

                  sb.Append("<p class=\"intro\"></p>");

                  // The second method goes through the same parameter and return-type checks, with
                  // a fresh map built from MethodInfo2.
                  exportAsScriptFunction = true;
                  map = new Dictionary<string, System.Reflection.ParameterInfo>();
                  foreach (System.Reflection.ParameterInfo par in doubleActionBase.MethodInfo2.GetParameters())
                  {
                    map[par.Name] = par;
                    // Chek that Type for all parameters are 
                    //   ISSupportedScript actions 
                    //   types supported easily by scripting engine
                    //   optional parameters
                    if (par.ParameterType != typeof(string) &&
                        par.ParameterType != typeof(decimal) &&
                        par.ParameterType != typeof(int) &&
                        par.ParameterType != typeof(float) &&
                        par.ParameterType != typeof(double) &&
                        par.ParameterType != typeof(byte) &&
                        par.ParameterType != typeof(bool) &&
                        !par.IsOptional)
                    {
                      exportAsScriptFunction = false;
                    }
                  }
                  // Check that return type is also supported
                  if (doubleActionBase.MethodInfo2.ReturnType != typeof(int) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(float) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(double) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(byte) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(DateTime) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(string) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(decimal) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(bool) &&
                      doubleActionBase.MethodInfo2.ReturnType != typeof(void))
                  {
                    exportAsScriptFunction = false;
                  }

                  if (exportAsScriptFunction)
                  {
                    string actionCode = scriptEngine.CreateMethodFromAction2(action, false).Split(';')[0];
                    GenerateHTML(sb, action, map, actionCode);
                  }

                  sb.Append("<h3>Syntax</h3>");
                  sb.Append("<pre>");
                  sb.Append(
                    scriptEngine.CreateMethodFromAction2(action, true));
                  sb.Append("</pre>");

                }

                // Actions carrying this marker interface get a remark with the script-not-working
                // text.
                if (action is INotStartupScriptSupportedAction)
                {
                  sb.AppendFormat(CultureInfo.CurrentCulture, "<h3>{0}</h3>", Strings.htmlRemark);
                  sb.AppendFormat(CultureInfo.CurrentCulture, "<p>{0}</p>", Strings.htmlScriptNotWorking);
                }
              }

            }
            if (allAreNull)
            {
              sb.AppendFormat(CultureInfo.CurrentCulture, "<p>{0}</p>", Strings.GroupIsEmpty);
            }
            // Closes the group's collapsible div opened before the action loop.
            sb.AppendFormat("</div>");
          }
          sb.Append("</div>");
          // Cached until Reset, so later WritePage calls skip the whole build.
          _scriptPageText = sb.ToString();
        }
        return _scriptPageText;
      }
    }

    /// <summary>
    /// Builds two onclick scripts from actionCode. outputPageString is the example call: it reads
    /// inputs whose ids are the bare parameter names and is wrapped in alert when the method
    /// returns a value. jscriptInteraction drives the test form: its input ids are prefixed with
    /// FullName, with dots turned into underscores, and it writes the result into a "_return" field
    /// inside try/catch.
    /// </summary>
    void GenerateHTML(StringBuilder sb, ActionBase action, IDictionary<string, System.Reflection.ParameterInfo> map, string actionCode)
    {
      if (AddScript)
      {
        sb.AppendFormat(CultureInfo.CurrentCulture, "<h3>{0}</h3>", Strings.htmlTest);
        sb.Append(Strings.htmlToTest);
        sb.Append("<div>&nbsp;</div>");
        sb.Append("<table cellspacing=\"0\" cellpadding=\"4\" frame=\"box\" bordercolor=\"#dcdcdc\" rules=\"none\" style=\"border-collapse: collapse;\">");
      }
      string outputPageString = "";
      string jscriptInteraction = "try{";
      if (action.MethodInfo.ReturnType != typeof(void))
      {
        outputPageString += "alert(";
        jscriptInteraction += string.Format("{0}_return.value = ", action.FullName.Replace('.', '_'));
      }

      // Keeps the name through the opening parenthesis; for "Foo(a, b)" both strings get "Foo(".
      outputPageString += actionCode.Substring(0, actionCode.IndexOf('(') + 1);
      jscriptInteraction += actionCode.Substring(0, actionCode.IndexOf('(') + 1);

      // For "Foo(a, b)" this takes "a, b)", removes ")" and splits on ", " to give ["a", "b"].
      // "Foo()" gives an empty array because empty entries are removed.
      string[] parameters = actionCode.Substring(actionCode.IndexOf('(') + 1).Replace(")", "").Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);

      bool first = true;
      // aparIndex tracks the position in the reflected parameters. While the parameter at that
      // position is optional, the name is left out and the index is not advanced.
      int aparIndex = 0;
      System.Reflection.ParameterInfo[] apar = action.MethodInfo.GetParameters();
      foreach (string param in parameters)
      {
        if (apar.Length > aparIndex)
        {
          if (apar[aparIndex].IsOptional)
          {
            continue;
          }
          else
          {
            aparIndex++;
          }
        }
        if (first)
        {
          first = false;
        }
        else
        {
          outputPageString += ", ";
          jscriptInteraction += ", ";
        }

        // Requires every name taken from actionCode to be a key in map, or the indexer throws.
        // int, byte and decimal inputs go through parseInt; float and double go through
        // parseFloat.
        if (map[param].ParameterType == typeof(int) || map[param].ParameterType == typeof(byte) ||
          map[param].ParameterType == typeof(decimal))
        {
          outputPageString += "parseInt(";
          jscriptInteraction += "parseInt(";
        }

        if (map[param].ParameterType == typeof(float) || map[param].ParameterType == typeof(double))
        {
          outputPageString += "parseFloat(";
          jscriptInteraction += "parseFloat(";
        }

        // Strings and bools are passed as the raw .value text, without conversion.
        outputPageString += param + ".value";
        // Test-form ids are the prefixed form, so several actions' forms on one page do not share
        // ids; for FullName "A.B" and parameter "x" the id is "A_B_x".
        jscriptInteraction += action.FullName.Replace('.', '_') + "_" + param + ".value";

        if (map[param].ParameterType == typeof(int) || map[param].ParameterType == typeof(byte) ||
          map[param].ParameterType == typeof(decimal) || map[param].ParameterType == typeof(float) || map[param].ParameterType == typeof(double)
          )
        {
          outputPageString += ")";
          jscriptInteraction += ")";
        }
      }

      outputPageString += ")";
      jscriptInteraction += ")";
      // With a return value, the example closes its alert, while the test call ends as an
      // assignment statement into the result field.
      if (action.MethodInfo.ReturnType != typeof(void))
      {
        outputPageString += ")";
        jscriptInteraction += ";";

      }
      // Exceptions thrown by the invoked call are swallowed, so a failed test leaves the result
      // field unchanged.
      jscriptInteraction += "}catch(e){}finally{}";
      outputPageString = outputPageString ?? "";

      if (AddScript)
      {
        // One text input per required parameter, with ids matching those that jscriptInteraction
        // reads.
        foreach (System.Reflection.ParameterInfo par in action.MethodInfo.GetParameters())
        {
          if (!par.IsOptional)
          {
            sb.Append("<tr>");
            sb.AppendFormat(CultureInfo.CurrentCulture, "<td align=\"right\"> {1}: <input type=\"text\" id=\"{0}_{1}\" class=\"text\" />",
              action.FullName.Replace('.', '_'), par.Name);
            sb.Append("</td></tr>");
          }
        }

        sb.Append("<tr>");
        sb.AppendFormat(CultureInfo.CurrentCulture, "<td align=\"right\"> <input type=\"button\" value=\"{0}\" class=\"button\"",
          Strings.htmlInvoke);
        sb.Append(@""" onclick=""");
        sb.Append(jscriptInteraction);
        sb.Append(@"""" + @" ></td></tr>");
        // The read-only result row appears only for methods that return a value, matching the
        // assignment built above.
        if (action.MethodInfo.ReturnType != typeof(void))
        {
          sb.Append("<tr>");
          sb.AppendFormat(CultureInfo.CurrentCulture, "<td align=\"right\"> <b>result</b>: <input type=\"text\" id=\"{0}_return\" class=\"text\" >",
            action.FullName.Replace('.', '_'));
          sb.Append("</td></tr>");
        }
        sb.Append("</table>");
      }

      // The example section is emitted whether or not AddScript is set.
      sb.AppendFormat(CultureInfo.CurrentCulture, "<h3>{0}</h3>", Strings.htmlExample);
      sb.AppendFormat(CultureInfo.CurrentCulture, "<p>{0}</p>", Strings.htmlExampleText);
      sb.Append("<pre>");
      foreach (System.Reflection.ParameterInfo par in action.MethodInfo.GetParameters())
      {
        if (!par.IsOptional)
        {
          // Markup is escaped with &lt; and &gt; so the inputs show as text inside the pre block
          // instead of being rendered.
          sb.AppendFormat(CultureInfo.CurrentCulture, "&lt;input type=\"text\" id=\"{0}\" /&gt;\n", par.Name);
        }
      }
      sb.AppendFormat(CultureInfo.CurrentCulture, "&lt;input type=\"button\" value=\"{0}\" onclick=\"",
        Strings.htmlInvoke);
      sb.Append(outputPageString);
      sb.Append(@""" ></pre>");
    }

    #region AdjustFlowDirection

    /// <summary>
    /// The style argument is not used; the static _style is always returned. Only the exact
    /// "text-align:left" in the BODY rule is replaced, so in right-to-left mode only the body
    /// alignment changes.
    /// </summary>
    private string AdjustFlowDirection(string style)
    {
      if (RtlUtility.SelectedFlowDirection == System.Windows.FlowDirection.RightToLeft)
      {
        return _style.Replace("text-align:left", "text-align:right");
      }

      return _style;
    }
    #endregion AdjustFlowDirection
  }
}
