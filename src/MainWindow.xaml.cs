/*
 * Keeps a list of kitchen items that are done but not yet served, and alerts staff when it grows.
 * ChangeItems walks a kitchen order's items and EditListOfOrders adds Done items or removes Served
 * ones, with the changes made on the UI thread. CollectionChanged compares the new count with the
 * previous one. On growth it highlights the floating button, then either posts a notification or
 * shows this window, depending on the current screen and a pixel check at the centre of the
 * screen. When the list becomes empty, the window is hidden. Selecting a row asks the API to mark
 * that item Served; its row is removed once EditListOfOrders sees that status.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Kitchen;
using Resto.Front.Api.Data.Orders;
using BeOpen.Front.UI;
using Resto.Front.Api.Data.Screens;

using System.Windows.Media;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq.Expressions;


namespace ReadyItemsScreen
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Updated by the ScreenChanged subscription and read by CollectionChanged to choose how to
        /// alert.
        /// </summary>
        private IScreen CurrentScreen = null;
        private IDisposable screenSubscription;
        public System.Drawing.Color PixelColor;
        public static List<string> Items
        {
            get;
            set;
        }
        /// <summary>
        /// Holds at most one entry per cooking item Id. It is bound to ItemsList the first time the
        /// list grows.
        /// </summary>
        public ObservableCollection<CookingItemExtended> ListOfItems = new ObservableCollection<CookingItemExtended>();
        /// <summary>
        /// Count after the last change event. With 2 stored, a rise to 3 triggers an alert, while a
        /// drop to 1 only updates the count.
        /// </summary>
        public int ItemInListCount
        {
            get;
            set;
        }
        /// <summary>
        /// Written by GetDesktopColor and read right after it in CollectionChanged.
        /// </summary>
        public static bool BlockWindow
        {
            get;
            set;
        }
        /// <summary>
        /// The subscription is kept so Dispose can end it.
        /// </summary>
        public MainWindow()
        {
            try
            {
                ItemInListCount = 0;
                this.InitializeComponent();
                ListOfItems.CollectionChanged += CollectionChanged;
                screenSubscription = PluginContext.Notifications.ScreenChanged.Subscribe(screen => CurrentScreen = screen);
            }

            catch (Exception ex)
            {
                PluginContext.Log.Error($"==============================================Error In Constructor<<<<>>>> test" + ex.ToString());
            }
        }


        /// <summary>
        /// Copies the whole primary screen into a bitmap and reads one pixel from it. The
        /// coordinates are offsets from the primary screen's top-left corner. An out-of-range point
        /// throws; the exception is logged and BlockWindow keeps its previous value.
        /// </summary>
        private static void GetDesktopColor(int x, int y)
        {
            try
            {
                using (var screenshot = new System.Drawing.Bitmap(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height))
                {
                    using (var gfxScreenshot = System.Drawing.Graphics.FromImage(screenshot))
                    {
                        gfxScreenshot.CopyFromScreen(System.Windows.Forms.Screen.PrimaryScreen.Bounds.X,
                                                        System.Windows.Forms.Screen.PrimaryScreen.Bounds.Y,
                                                        0,
                                                        0,
                                                        System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size,
                                                        System.Drawing.CopyPixelOperation.SourceCopy);

                        System.Drawing.Color pixel = screenshot.GetPixel(x, y);

                        PluginContext.Log.Info($"Цвет пикселя x:" + x.ToString() + " y:" + y.ToString() + "= " + pixel.ToString());

                        // Only an exact match of all three channels with 254 sets this to false.
                        // For example, (254,254,253) sets BlockWindow to true.
                        if (!((pixel.R == 254) && (pixel.B == 254) && (pixel.G == 254)))
                        {
                            BlockWindow = true;
                        }
                        else
                        {
                            BlockWindow = false;
                        }
                        PluginContext.Log.Info(BlockWindow.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error($"Failed pixel difinition" + ex.ToString());
            }
        }
        /// <summary>
        /// Show and Hide queue the visibility change on the UI thread, so they can be called from
        /// any thread.
        /// </summary>
        public void Show()
        {
            UiDispatcher.DispatcherCallback(() =>
            {
                this.Visibility = Visibility.Visible;
            });
        }
        public void Hide()
        {
            UiDispatcher.DispatcherCallback(() =>
            {
                this.Visibility = Visibility.Hidden;
            });
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The screen is captured here so the queued callback uses the screen current at the
            // time of this event.
            var screen = CurrentScreen;
            if (ListOfItems.Count != 0)
            {
                if (ListOfItems.Count > ItemInListCount)
                {
                    UiDispatcher.DispatcherCallback(() =>
                    {

                        ItemsList.ItemsSource = ListOfItems;
                        ReadyItemsScreenPlugin.button.ButtonFlashing();
                        // On order screens, only a notification is posted. Elsewhere, the centre
                        // pixel decides: on 1920x1080 it is (960,540), and a pixel other than
                        // 254,254,254 shows the window, otherwise a notification is posted.
                        if (screen is IScreenWithOrder)
                        {
                            PluginContext.Operations.AddNotificationMessage("Блюда умирают!", "");
                        }
                       else
                        {
                            GetDesktopColor(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2);
                            if (BlockWindow == true)
                            {                               
                                Show();                               
                            }
                            else
                            {
                                PluginContext.Operations.AddNotificationMessage("Блюда умирают!", "");
                            }
                        }
                    });
                }
            }
            else
            {
                    // Hides the window when the last item leaves the list.
                    Hide();                           
            }
            // Updated on every event, including removals and the empty case, so the next
            // comparison uses the latest size.
            ItemInListCount = ListOfItems.Count;
        }
        /// <summary>
        /// Each item is passed on only while the base order is still found; the lookup repeats for
        /// every item. An exception, such as from a missing waiter or table, is logged and the
        /// remaining items are skipped.
        /// </summary>
        public  void ChangeItems(IKitchenOrder order)
        {
            try
            {
                foreach (var item in order.Items)
                {
                    if (PluginContext.Operations.TryGetOrderById(order.BaseOrderId) != null)
                        EditListOfOrders(order, item, order.Waiter.Name, order.Table.Number);

                }
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("Showwoindow failed " + ex?.ToString());
            }
        }
        /// <summary>
        /// Adds an item when it is Done and not yet listed, and removes it when it is Served and
        /// listed. Any other status changes nothing. presentItem is looked up on the calling thread
        /// before the queued change runs.
        /// </summary>
        public void EditListOfOrders(IKitchenOrder kitchenorder, IKitchenOrderCookingItem item, string WaiterName, int TableNumber)
        {
            PluginContext.Log.Info("Enterance in EditListOfOrders method");
            CookingItemExtended presentItem = ListOfItems.FirstOrDefault(i => i.Id == item.Id);
            // The cast gives null for items that are not product items; those are listed without
            // a dish name and amount.
            var productItem = item as IKitchenOrderProductItem;
            // The non-short-circuit & evaluates both sides but gives the same result as && for
            // these booleans.
            if (presentItem == null & item.ProcessingStatus == KitchenOrderItemProcessingStatus.Done)
            {
                var itemExt = new CookingItemExtended()
                {
                    Id = item.Id,
                    KitchenOrder = kitchenorder,
                    KitchenOrderCookingItem = item,
                    ItemAmount = productItem?.Amount.ToString(),
                    ItemName = productItem?.Product.Name,
                    SectionName = item.Kitchen.Name,
                    Waiter = WaiterName,
                    Table = TableNumber,
                    State = "Готово"
                };
                // ListOfItems is bound to the ListBox, so changes are made on the UI thread. The Id
                // is matched again there, as an earlier change event may have queued the same item.
                UiDispatcher.DispatcherCallback(() =>
                {
                    if (!ListOfItems.Any(i => i.Id == itemExt.Id))
                        ListOfItems.Add(itemExt);
                });
            }
            // Removes the exact instance found earlier. CookingItemExtended does not override
            // Equals, so the match is by reference, and a second Remove of the same instance does
            // nothing.
            if (presentItem != null & item.ProcessingStatus == KitchenOrderItemProcessingStatus.Served)
            {
                UiDispatcher.DispatcherCallback(() =>
                {
                    ListOfItems.Remove(presentItem);
                });
            }
        }

        /// <summary>
        /// Fires on selection change. A cleared selection yields null and returns early. The row
        /// stays in the list until the order change arrives with Served status.
        /// </summary>
        private void ItemStatusAsServed(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var SelectedItem = ItemsList.SelectedValue as CookingItemExtended;
                if (SelectedItem == null)
                    return;
                List<IKitchenOrderCookingItem> cookingitems = new List<IKitchenOrderCookingItem>();
                cookingitems.Add(SelectedItem.KitchenOrderCookingItem);
                List<IKitchenOrderModifierItem> modifierItems = new List<IKitchenOrderModifierItem>();
                // Only the selected cooking item is changed; the modifier list is empty.
                PluginContext.Operations.ChangeKitchenOrderItemsProcessingStatus(SelectedItem.KitchenOrder, cookingitems, modifierItems, KitchenOrderItemProcessingStatus.Served);
                PluginContext.Log.Info($"Item " + SelectedItem.ItemName + " was served by tap");
            }

            catch (Exception ex)
            {
                PluginContext.Log.Error($"Error in removing served by click item" + ex?.ToString());
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Hides instead of closing, so Button can show the same instance again.
            this.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Called from the plugin's Dispose.
        /// </summary>
        public void Dispose()
        {
            screenSubscription?.Dispose();
        }
    }
    /// <summary>
    /// Row model for ItemsList. Id is the item's kitchen Id and is used to avoid duplicates.
    /// KitchenOrder and KitchenOrderCookingItem are kept so a tap can change the item's status.
    /// </summary>
    public sealed class CookingItemExtended
    {
        public Guid Id { get; set; }
        public IKitchenOrder KitchenOrder { get; set; }
        public IKitchenOrderCookingItem KitchenOrderCookingItem { get; set; }
        public string ItemName { get; set; }
        public string ItemAmount { get; set; }
        public string SectionName { get; set; }
        public string Waiter { get; set; }
        public int Table { get; set; }
        public string State { get; set; }
    }

}
