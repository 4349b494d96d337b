/*
 * Lets plug-ins reach an OpenSaveDialog and its client, and add or remove their own entries on the
 * dialog's context strip. Each registered item is kept in a list, and every time the strip opens,
 * OnOpen runs on each listed item in registration order. This lets items refresh themselves before
 * they are shown.
 */
using System.Collections.Generic;
using CyraVex.OpenSave.PlugIn.UI;

namespace CyraVex.OpenSave.PlugIn
{
    public class PlugInContext
    {
        private OpenSaveDialog dialog;

        public OpenSaveDialog Dialog
        {
            get { return dialog; }
        }

        public CyraVex.Client.CyraVexClient Client
        {
            // Reads the dialog's client field on each access, so it always reflects the dialog's
            // current value.
            get { return dialog.client; }
        }

        private List<ContextMenuItem> myContextMenuItem = new List<ContextMenuItem>();

        internal PlugInContext(OpenSaveDialog dialog)
        {
            this.dialog = dialog;
            // Subscribing here makes every later opening of the strip trigger the OnOpen
            // callbacks.
            this.dialog.cStrip.Opening +=new System.ComponentModel.CancelEventHandler(cStrip_Opening);
        }

        /// <summary>
        /// Registriert einen benutzerdefinierten Kontextmenüeintrag in der Client-UI.
        /// </summary>
        /// <param name="item"> Der eigene Kontextmenüeintrag. </param>
        public void RegisterUI(ContextMenuItem item)
        {
            myContextMenuItem.Add(item);
            if (item != null && item.Item != null)
            {
                dialog.cStrip.Items.Add(item.Item);
            }
        }

        /// <summary>
        /// Entfernt einen benutzerdefinierten Kontextmenüeintrag in der Client-UI.
        /// </summary>
        /// <param name="item"> Der eigene Kontextmenüeintrag. </param>
        public void UnregisterUI(ContextMenuItem item)
        {
            // List.Remove drops only the first match, so an item registered twice stays listed
            // once.
            myContextMenuItem.Remove(item);
            if (item != null && item.Item != null)
            {
                dialog.cStrip.Items.Remove(item.Item);
            }
        }

        private void cStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            for (int i = 0; i < myContextMenuItem.Count; i++)
            {
                myContextMenuItem[i].OnOpen();
            }
        }
    }
}
