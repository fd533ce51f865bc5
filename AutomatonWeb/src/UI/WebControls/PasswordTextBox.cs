/*
 * TextBox that, in password mode, emits its current Text as the rendered value attribute. It also
 * marks Text dirty in view state before each save.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Automaton.Web.UI.WebControls 
{
    public class PasswordTextBox : TextBox
    {
        protected override void AddAttributesToRender(HtmlTextWriter writer) 
        {
            base.AddAttributesToRender(writer);

            if (TextMode == TextBoxMode.Password) 
            {            
                string pwd = Text;
                // An empty Text adds no value attribute, leaving the base rendering unchanged.
                if (pwd.Length > 0) 
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, pwd);                
                }
            }
        }

        protected override object SaveViewState()
        {
            ViewState.SetItemDirty("Text", true);
            return base.SaveViewState();
        }
    }
}
