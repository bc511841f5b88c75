#region File Description
//-----------------------------------------------------------------------------
// ComboItemComponent.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ValdaLor
{
    public class ComboItemComponent : Component
    {

           /// <summary>
           /// The item currently chosen in the combo list; SelectNext and SelectPrevious keep it in
           /// step with selectedComboItemIndex.
           /// </summary>
           MenuScreen.MenuItem selectedComboItem;


           public MenuScreen.MenuItem SelectedComboItem
           {
               get { return selectedComboItem; }
               set { selectedComboItem = value; }
           }

           internal List<MenuScreen.MenuItem> comboItems = new List<MenuScreen.MenuItem>();

           public List<MenuScreen.MenuItem> ComboItems
           {
               get { return comboItems; }
               set { comboItems = value; }
           }

           public int selectedComboItemIndex = 0;


           /// <summary>
           /// Every AddMenuItem overload appends one item and then resets the selected item to the
           /// first entry; selectedComboItemIndex is not changed by these methods.
           /// </summary>
           public void AddMenuItem(string itemText, MenuScreen itemLink)
           {
               MenuScreen.MenuItem item = new MenuScreen.MenuItem(itemText, itemLink);
               comboItems.Add(item);
               selectedComboItem = comboItems[0];
           }

           /// <summary>
           /// The same as the two-argument overload, but it also passes a MenuState to the new
           /// item.
           /// </summary>
           public void AddMenuItem(string itemText, MenuScreen itemLink, MenuState menuState)
           {
               MenuScreen.MenuItem item = new MenuScreen.MenuItem(itemText, itemLink, menuState);
               comboItems.Add(item);
               selectedComboItem = comboItems[0];
           }

           /// <summary>
           /// Adds an item that also carries a TriggerStates value, and resets the selection to the
           /// first item.
           /// </summary>
           public void AddMenuItem(string itemText, MenuScreen itemLink, MenuState menuState, TriggerStates triggerStates)
           {
               MenuScreen.MenuItem item = new MenuScreen.MenuItem(itemText, itemLink, menuState, triggerStates);
               comboItems.Add(item);
               selectedComboItem = comboItems[0];
           }

           /// <summary>
           /// Adds an item that also carries a StateOfGame value, and resets the selection to the
           /// first item.
           /// </summary>
           public void AddMenuItem(string itemText, MenuScreen itemLink, MenuState menuState, StateOfGame gameState)
           {
               MenuScreen.MenuItem item = new MenuScreen.MenuItem(itemText, itemLink, menuState, gameState);
               comboItems.Add(item);
               selectedComboItem = comboItems[0];
           }

           /// <summary>
           /// Adds an item that carries both the trigger state and the game state, and resets the
           /// selection to the first item.
           /// </summary>
           public void AddMenuItem(string itemText, MenuScreen itemLink, MenuState menuState, TriggerStates triggerStates, StateOfGame gameState)
           {
               MenuScreen.MenuItem item = new MenuScreen.MenuItem(itemText, itemLink, menuState, triggerStates, gameState);
               comboItems.Add(item);
               selectedComboItem = comboItems[0];
           }
           public Texture2D backTexture;
           public float horizontalOffset;
           public float verticalOffset;

           /// <summary>
           /// Moves forward and wraps: with 3 items, index 2 goes to 3, which equals Count, so it
           /// becomes 0.
           /// </summary>
           internal void SelectNext()
          {
              selectedComboItemIndex ++;

              if (selectedComboItemIndex == comboItems.Count)
              {
                  selectedComboItemIndex = 0;
              }

              selectedComboItem = comboItems[selectedComboItemIndex];

          }

          /// <summary>
          /// Moves back and wraps: with 3 items, index 0 goes to -1 and becomes Count - 1 = 2.
          /// </summary>
          internal void SelectPrevious()
          {
              selectedComboItemIndex --;

              if (selectedComboItemIndex == -1)
              {
                  selectedComboItemIndex = comboItems.Count-1;
              }

              selectedComboItem = comboItems[selectedComboItemIndex];

          }
    }
}
