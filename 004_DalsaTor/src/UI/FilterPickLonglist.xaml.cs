/*
 * Lets the user pick one entry from a grouped LongListSelector and returns the choice to the
 * Filter page. A selection builds a query-style string and a display string in two public fields,
 * then goes back. OnNavigatedFrom copies both fields into the Filter page being returned to. The
 * group view gets custom swivel animations: opening rotates item borders in, and closing cancels
 * the default close, animates them out and closes the view itself once the storyboard completes.
 * currentSelector links the opened and closing handlers, and hit testing on LayoutRoot is turned
 * back on only when that close animation finishes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using SyteNia;

namespace DalsaTor.UI
{
    public partial class FilterPickLonglist : Controls.BasePage
    {
         /// <summary>
         /// Set when a group view opens and cleared after the close animation completes; the
         /// closing handler uses it to scroll and close the same selector.
         /// </summary>
         private LongListSelector currentSelector;
        /// <summary>
        /// Query-style result: parent key "k", parent value "v", item key "c" and item value "d"
        /// give "k=v&amp;c=d".
        /// </summary>
        public string seleData;
        /// <summary>
        /// Display text: parent name "A" and item name "B" give "A-B"; without a parent name it is
        /// just the item name.
        /// </summary>
        public string selectForDispData;

        public FilterPickLonglist()
        {
            Debugs.Print("Begin:FilterPickLonglist");
            InitializeComponent();
    
            PhonePageExtras(this);
            PickLonglists.SelectionChanged += PickLonglists_SelectionChanged;
            Debugs.Print("End:FilterPickLonglist");
        }

        //业务处理
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            Debugs.Print("Begin:FilterPickLonglist_OnNavigatedTo");
            string title;
            
            base.OnNavigatedTo(e);
            // TryGetValue leaves title null when the query string has no "title" entry.
            NavigationContext.QueryString.TryGetValue("title", out title);
            SubTitle.Text = title;
            Debugs.Print("End:FilterPickLonglist_OnNavigatedTo");
        }

        protected override void OnNavigatedFrom(NavigationEventArgs args)
        {
            Debugs.Print("Begin:FilterPickLonglist_OnNavigatedFrom");
            // args.Content is the page being navigated to; only a Filter page receives the
            // selection, and any other destination gets nothing.
            if (args != null && args.Content != null && args.Content is Filter)
            {
                //UI界面设置数据回传显示
                ((Filter)args.Content).longlistContent = seleData;
                ((Filter)args.Content).longlistDispContent = selectForDispData;
            }
        }

        private void PickLonglists_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Debugs.Print("Begin:PickLonglists_SelectionChanged");
            LongListSelector lls = sender as LongListSelector;
            //获得信息
            ComboBoxFieldItem item = lls.SelectedItem as ComboBoxFieldItem;
            // Hit testing is turned off here and is turned back on only in _swivelHide_Completed.
            if (item == null)
            {
                LayoutRoot.IsHitTestVisible = false;
                return;
            }

            // The fields start out null, and concatenating onto null in C# yields just the
            // appended text, so the first selection needs no initialisation.
            if (item.parent != null && item.parent.name != null)
            {
                selectForDispData = item.parent.name;
                selectForDispData += "-";
            }

            selectForDispData += item.name;


            // The parent pair is written only when key and value are both non-null, and "&" joins
            // it to the item pair.
            if (item.parent != null && item.parent.key != null && item.parent.value != null)
            {
                seleData = item.parent.key;
                seleData += "=";
                seleData += item.parent.value;
                seleData += "&";
            }
            seleData += item.key;
            seleData += "=";
            // A null or empty item value leaves the pair as "c=", with nothing after the equals
            // sign.
            if (!string.IsNullOrEmpty(item.value))
            {
                seleData += item.value;
            }
            // Going back raises OnNavigatedFrom, which is where the two strings reach the Filter
            // page.
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
            Debugs.Print("End:PickLonglists_SelectionChanged");
        }

        private void LongListSelector_GroupViewOpened(object sender, GroupViewOpenedEventArgs e)
        {
            currentSelector = sender as LongListSelector;
            IEasingFunction _easingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };
            Storyboard _swivelHide = new Storyboard();
            var _itemControl = e.ItemsControl;

            //得到itemContainer
            foreach (var _item in _itemControl.Items)
            {
                // ContainerFromItem returns null for items without a generated container, and
                // those items are not animated.
                var _container = _itemControl.ItemContainerGenerator.ContainerFromItem(_item) as UIElement;
                if (_container != null)  //得到item
                {
                    // The animation targets the Border's Projection through a PlaneProjection
                    // property path, so each item's first visual child must be a Border carrying a
                    // PlaneProjection.
                    var _itemBorder = VisualTreeHelper.GetChild(_container, 0) as Border;
                    if (_itemBorder != null)
                    {
                        DoubleAnimationUsingKeyFrames _itemAnimation = new DoubleAnimationUsingKeyFrames();
                        // Each item starts tilted -60 degrees about the X axis and eases to flat
                        // (0) in 85 ms.
                        EasingDoubleKeyFrame _itemA_Start = new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(0), Value = -60, EasingFunction = _easingFunction };
                        EasingDoubleKeyFrame _itemA_End = new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(85), Value = 0, EasingFunction = _easingFunction };
                        _itemAnimation.KeyFrames.Add(_itemA_Start);
                        _itemAnimation.KeyFrames.Add(_itemA_End);

                        Storyboard.SetTargetProperty(_itemAnimation, new PropertyPath(PlaneProjection.RotationXProperty));
                        Storyboard.SetTarget(_itemAnimation, _itemBorder.Projection);
                        _swivelHide.Children.Add(_itemAnimation);
                    }
                }
            }
            _swivelHide.Begin();
        }

        private void LongListSelector_GroupViewClosing(object sender, GroupViewClosingEventArgs e)
        {
            // Cancelling stops the selector from closing the group view itself, so the swivel-out
            // can play first; the view is closed in _swivelHide_Completed.
            e.Cancel = true;

            if (e.SelectedGroup != null) currentSelector.ScrollToGroup(e.SelectedGroup); 
            // Queued on the dispatcher, so the animation starts after this handler and
            // ScrollToGroup have returned.
            Dispatcher.BeginInvoke(() =>
            {
                IEasingFunction _easingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };
                Storyboard _swivelHide = new Storyboard();
                var _itemControl = e.ItemsControl;

                //得到itemContainer
                foreach (var _item in _itemControl.Items)
                {
                    var _container = _itemControl.ItemContainerGenerator.ContainerFromItem(_item) as UIElement;
                    if (_container != null)  //得到item
                    {
                        var _itemBorder = VisualTreeHelper.GetChild(_container, 0) as Border;
                        if (_itemBorder != null)
                        {
                            DoubleAnimationUsingKeyFrames _itemAnimation = new DoubleAnimationUsingKeyFrames();
                            EasingDoubleKeyFrame _itemA_Start = new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(0), Value = 0, EasingFunction = _easingFunction };
                            // Each item rotates from flat to 90 degrees, edge-on, over 125 ms
                            // before the view is closed.
                            EasingDoubleKeyFrame _itemA_End = new EasingDoubleKeyFrame { KeyTime = TimeSpan.FromMilliseconds(125), Value = 90, EasingFunction = _easingFunction };
                            _itemAnimation.KeyFrames.Add(_itemA_Start);
                            _itemAnimation.KeyFrames.Add(_itemA_End);

                            Storyboard.SetTargetProperty(_itemAnimation, new PropertyPath(PlaneProjection.RotationXProperty));
                            Storyboard.SetTarget(_itemAnimation, _itemBorder.Projection);
                            _swivelHide.Children.Add(_itemAnimation);
                        }
                    }
                }
                _swivelHide.Completed += _swivelHide_Completed;
                _swivelHide.Begin();   
            });    
        }

        void _swivelHide_Completed(object sender, EventArgs e)
        {
            // If currentSelector is already null, only hit testing is restored.
            if (currentSelector != null)
            {
                currentSelector.CloseGroupView();
                currentSelector = null;
            }
            LayoutRoot.IsHitTestVisible = true;
        }
    }
}
