/*
 * Serializable settings for one menu bar, plus runtime links hidden from the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Brabefen.UI.MenuStripUI
{
	[Serializable]
	public class MenuBarData
	{
		public string name;
		public string key;
		/// <summary>
		/// Edited in the inspector as a 20-line text box.
		/// </summary>
		[Multiline(20)]
		public string itemText;
		public List<MenuStripItemData> itemData = new List<MenuStripItemData>();
		//菜单列表
		[HideInInspector]
		public MenuStripUI menuStripUI;

		[HideInInspector]
		public GameObject menuBarUI;
		//展示菜单的ui
	}
}
