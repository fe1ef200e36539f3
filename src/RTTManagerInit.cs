/*
 * Adds one menu item to the host application that opens the manager window as an MDI child of the
 * host's main form. One window is reused while it is open, and a new one is made once it has been
 * closed.
 */
namespace MileVio.RTTManager
{
    using System;
    using System.Windows.Forms;
    using WealthLab;

    public sealed class RTTManagerInit : MenuItemHook
    {
        private RTTManagerForm RTTManagerUI;

        public override void AddMenuItems(IMenuItemAdder adder)
        {
            adder.AddMenuItem(RTTResources.MenuItemName, RTTResources.MenuItemDescription, RTTResources.MenuItemName, new ClickMenuItem(this.ShowManagerWindow), RTTResources.RTTManagerIcon);
        }

        private void ShowManagerWindow(object sender, EventArgs e)
        {
            // A closed modeless form is disposed, so it is rebuilt instead of being shown again.
            if (this.RTTManagerUI == null || this.RTTManagerUI.IsDisposed)
            {
                Application.DoEvents();

                this.RTTManagerUI = new RTTManagerForm();
                this.RTTManagerUI.MdiParent = GetMainForm();
            }

            RTTManagerUI.Show();
            RTTManagerUI.Activate();
        }

         private Form GetMainForm()
        {
            Form result = null;

            // The last open form with a matching name wins; if none matches, null is returned and
            // the window is not an MDI child.
            foreach (Form childForm in Application.OpenForms)
            {
                if (childForm.Name == RTTResources.MainFormName)
                {
                    result = childForm;
                }
            }
            
            return result;
        }
    }
}
