/*
 * Event data that carries the tab being closed and a Cancel flag handlers can set.
 */
using System;

namespace DalnoVo.Controls {
	public class EventClosingArgs : EventArgs {
		private TabPageItem tab;
		public bool Cancel;
		internal EventClosingArgs(TabPageItem tab) {
			this.tab = tab;
		}
		public TabPageItem Tab {
			get { return this.tab; }
		}
	}
}
