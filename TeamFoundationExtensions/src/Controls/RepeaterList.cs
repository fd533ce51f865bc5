/*
 * Adds an edit mode to the Web Forms repeater: the data row whose index equals SelectedIndex is
 * built from EditItemTemplate instead of the normal item template. Command events bubbling up from
 * rows are caught here. The names edit, update and cancel, in any letter case, are raised as the
 * matching events. Edit also stores the row's index in view state so the choice survives postback.
 * Update and cancel leave SelectedIndex unchanged, so their handlers must reset it, for example to
 * -1, for the row to leave edit mode.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TeamFoundationExtensions.Controls
{
    public class RepeaterList : System.Web.UI.WebControls.Repeater
    {
        private ITemplate _editItemTemplate;

        public RepeaterList()
        {
        }

        public int SelectedIndex
        {
            get
            {
                // -1 is the default and means no row is being edited.
                if (ViewState["SelectedIndex"] == null)
                    ViewState["SelectedIndex"] = -1;
                
                return (int)ViewState["SelectedIndex"];
            }
            set
            {
                ViewState["SelectedIndex"] = value;
            }
        }

        [System.ComponentModel.Category("Action")]
        public event RepeaterCommandEventHandler EditCommand;
        [System.ComponentModel.Category("Action")]
        public event RepeaterCommandEventHandler CancelCommand;
        [System.ComponentModel.Category("Action")]
        public event RepeaterCommandEventHandler UpdateCommand;

        protected virtual void OnEditCommand(RepeaterCommandEventArgs e)
        {
            if (EditCommand != null)
                EditCommand(this, e);
        }

        protected virtual void OnCancelCommand(RepeaterCommandEventArgs e)
        {
            if (CancelCommand != null)
                CancelCommand(this, e);
        }

        protected virtual void OnUpdateCommand(RepeaterCommandEventArgs e)
        {
            if (UpdateCommand != null)
                UpdateCommand(this, e);
        }

        protected override bool OnBubbleEvent(object sender, EventArgs e)
        {
            if (e is System.Web.UI.WebControls.RepeaterCommandEventArgs)
            {
                RepeaterCommandEventArgs ex = (RepeaterCommandEventArgs)e;

                // Lower-casing makes the match case-insensitive. Returning true stops the event
                // here, so these three commands never reach the base ItemCommand event. Any other
                // command falls through to the base class.
                switch (ex.CommandName.ToLower())
                {
                    case "edit":
                        // The index is stored before the event is raised, so the handler already
                        // sees the new selection.
                        SelectedIndex = ex.Item.ItemIndex;
                        OnEditCommand(ex);
                        return true;
                    case "update":
                        OnUpdateCommand(ex);
                        return true;
                    case "cancel":
                        OnCancelCommand(ex);
                        return true;
                    default:
                        break;
                }
            }
            return base.OnBubbleEvent(sender, e);
        }

        protected override void OnItemCreated(RepeaterItemEventArgs e)
        {
            base.OnItemCreated(e);
        }

        protected override void OnItemDataBound(RepeaterItemEventArgs e)
        {
            base.OnItemDataBound(e);
        }

        protected override void InitializeItem(RepeaterItem item)
        {
            if (item.ItemIndex == this.SelectedIndex)
            {
                // Only plain and alternating data rows switch templates. Header and footer items
                // carry index -1, so without this check they would match the default selection.
                if (item.ItemType == ListItemType.AlternatingItem || item.ItemType == ListItemType.Item)
                {
                    // EditItemTemplate must be set before any row is selected. Returning here
                    // skips the base call, so the normal item template is not also added to the
                    // row.
                    this.EditItemTemplate.InstantiateIn(item);
                    return;
                }
            }
            base.InitializeItem(item);
        }

        /// <summary>
        /// Gets or sets the template used for the item in edit mode.
        /// </summary>
        /// <value>
        /// The edit item.
        /// </value>
        public ITemplate EditItemTemplate
        {
            get
            {
                return (this._editItemTemplate);
            }
            set
            {
                this._editItemTemplate = value;
            }
        }
    }
}
