/*
 * Shows the search-result categories held in the static SearchResult.listSR as styled rows, and
 * when a row is tapped it passes the matching category through a static field to the next page and
 * navigates there. Draw builds the rows once, from the constructor. When the first category's
 * state is "1", the list opens with that category under a "current category" header, followed by a
 * blank spacer row, so row and category indexes differ by one after that point. The selection
 * handler undoes that shift, picks either the post list or the second-level category page, then
 * clears the selection.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DalsaTor.UI.Controls;
using DalsaTor.ViewModels;

namespace DalsaTor.UI
{
    public partial class SearchResultFirstCategory : BasePage
    {
        // 构造函数
        public SearchResultFirstCategory()
        {
            SyteNia.Debugs.Print("Begin:SearchResultFirstCategory");
            InitializeComponent();
            PhonePageExtras(this);
            // Runs after InitializeComponent so ListSRF exists; the rows reflect listSR as it
            // stands when the page is constructed.
            Draw();
            SyteNia.Debugs.Print("End:SearchResultFirstCategory");
        }

        private void Draw()
        {
            SyteNia.Debugs.Print("Begin:SearchResultFirstCategory_draw");
            ObservableCollection<SearchResult.ItemSRF> itemSRF = new ObservableCollection<SearchResult.ItemSRF>();
            // rowIndex counts rows built and i indexes categories; after the spacer they differ by one.
            int rowIndex = 0; 
            for (int i = 0; i < SearchResult.listSR.Count; i++)
            {
                SearchResult.ItemSRF item = new SearchResult.ItemSRF();
                item.CatrgorySRF = SearchResult.listSR[i].name;
                item.CatrgorySRF += "(";
                item.CatrgorySRF += SearchResult.listSR[i].postCount;
                item.CatrgorySRF += ")";

                // The test uses the first category on every pass, so one layout applies to the
                // whole list. Example with three categories and state "1": the rows are cat0
                // (header), a spacer, cat1 (with the switch header), then cat2.
                if(SearchResult.listSR[0].state == "1")
                {
                    switch (rowIndex)
                    {
                        case 0:
                            item.TitleSRF = "当前类别";
                            item.TitleVisibleSRF = Visibility.Visible;
                            item.HoriAlignSEF = HorizontalAlignment.Center;
                            item.ImageVisibleSRF = Visibility.Collapsed;
                            item.ForegroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                            item.BackgroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0xf9, 0x7d, 0x03));
                            break;
                        case 1:
                            // Spacer row: the text is blanked and the background alpha is 0x00, so
                            // it is fully transparent.
                            item.CatrgorySRF = string.Empty;
                            item.TitleVisibleSRF = Visibility.Visible;
                            item.ImageVisibleSRF = Visibility.Collapsed;
                            item.BorderVisibleSRF = Visibility.Collapsed;
                            item.HoriAlignSEF = HorizontalAlignment.Left;
                            item.ForegroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0x37, 0x37, 0x37));
                            item.BackgroundSRF = new SolidColorBrush(Color.FromArgb(0x00, 0xe1, 0xec, 0xe7));
                            // Steps i back so the loop's i++ revisits category 1 for row 2;
                            // without this, category 1 would be skipped. With a single category
                            // the loop ends after row 0 and no spacer is added.
                            i--;
                            break;
                        case 2:
                            // The first real row after the spacer carries the "select a category
                            // to switch" header.
                            item.TitleSRF = "选择要切换的类别";
                            item.TitleVisibleSRF = Visibility.Visible;
                            item.HoriAlignSEF = HorizontalAlignment.Left;
                            item.ImageVisibleSRF = Visibility.Visible;
                            item.ForegroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0x37, 0x37, 0x37));
                            item.BackgroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0xe1, 0xec, 0xe7));
                            break;
                        default:
                            item.ImageVisibleSRF = Visibility.Visible;
                            item.HoriAlignSEF = HorizontalAlignment.Left;
                            item.TitleVisibleSRF = Visibility.Collapsed;
                            item.ForegroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0x37, 0x37, 0x37));
                            item.BackgroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0xe1, 0xec, 0xe7));
                            break;
                    }
                }
                else
                {
                    switch (rowIndex)
                    {
                        case 0:
                            // Without the current-category layout, row 0 carries the switch header
                            // and rows map one to one onto categories.
                            item.TitleSRF = "选择要切换的类别";
                            item.TitleVisibleSRF = Visibility.Visible;
                            item.ImageVisibleSRF = Visibility.Visible;
                            item.HoriAlignSEF = HorizontalAlignment.Left;
                            item.ForegroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0x37, 0x37, 0x37));
                            item.BackgroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0xe1, 0xec, 0xe7));
                            break;
                        default:
                            item.TitleVisibleSRF = Visibility.Collapsed;
                            item.HoriAlignSEF = HorizontalAlignment.Left;
                            item.ImageVisibleSRF = Visibility.Visible;
                            item.ForegroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0x37, 0x37, 0x37));
                            item.BackgroundSRF = new SolidColorBrush(Color.FromArgb(0xff, 0xe1, 0xec, 0xe7));
                            break;
                    }
                }

                itemSRF.Add(item);
                rowIndex++;
            }

            ListSRF.ItemsSource = itemSRF;
            SyteNia.Debugs.Print("End:SearchResultFirstCategory_draw");
        }

        private void ListSRF_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:ListSRF_SelectionChanged");
            ListBox listBox = sender as ListBox;
            // -1 arrives when the selection is cleared at the end of this handler, because that
            // raises this event again. When state is "1", row 1 is the spacer and is ignored.
            if (listBox.SelectedIndex == -1 ||
                (listBox.SelectedIndex == 1 && SearchResult.listSR[0].state == "1"))
            {
                return;
            }
            else if (listBox.SelectedIndex < 0)
            {
                SyteNia.Debugs.Print("End:ListSRF_SelectionChanged");
                return;
            }
            int categoryIndex=0;
            // Maps a row back to its category: with state "1", row 2 gives category 1 and row 3
            // gives category 2, while row 0 stays category 0.
            if (SearchResult.listSR[0].state == "1" && listBox.SelectedIndex > 0)
            {
                categoryIndex = listBox.SelectedIndex - 1;
            }
            else
            {
                categoryIndex = listBox.SelectedIndex;
            }


            // Row 0 is also the only row when listSR has one entry. With state "1" it opens that
            // category's post list; every other choice opens the second-level category page.
            if (SearchResult.listSR.Count == 1 || listBox.SelectedIndex == 0)
            {
                if (SearchResult.listSR[0].state == "1")
                {
                    PostLoadFromSearch.subCategoryData = new SubCategoryData();
                    // The static field is set before Navigate, so the chosen category is in place
                    // before the target page is requested.
                    PostLoadFromSearch.subCategoryData = SearchResult.listSR[categoryIndex];
                    NavigationService.Navigate(new Uri("/UI/PostList.xaml", UriKind.Relative));
                }
                else
                {
                    SearchResultSecondCategory.subCategoryData = new SubCategoryData();
                    SearchResultSecondCategory.subCategoryData = SearchResult.listSR[categoryIndex];
                    NavigationService.Navigate(new Uri("/UI/SearchResultSecondCategory.xaml", UriKind.Relative));
                }
            }
            else 
            {
                SearchResultSecondCategory.subCategoryData = new SubCategoryData();
                SearchResultSecondCategory.subCategoryData = SearchResult.listSR[categoryIndex];
                NavigationService.Navigate(new Uri("/UI/SearchResultSecondCategory.xaml", UriKind.Relative));
            }
            // Clears the selection so the same row can be tapped again; the event this raises
            // re-enters the handler with -1, which returns at the first check.
            listBox.SelectedIndex = -1;
            SyteNia.Debugs.Print("End:ListSRF_SelectionChanged");
        }

    }
}
