/*
 * Turns one posting's detail record into an ordered list of display rows and hands that list to a
 * callback. The constructor replaces the static dataList, picList and app, so they hold only the
 * posting loaded most recently and stay readable by other code through the class. LoadDetail calls
 * the Show methods in a fixed order: price or attribute rows, company, contact, address, content,
 * company introduction, notes and pictures. Each appends PostDetailData rows through
 * SetKeyandValue or a dedicated Set method, with separator rows between groups. Contact, address,
 * coordinates and content are also copied into app, and picture URIs go into picList.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using DalsaTor.UI.Controls;
using SyteNia;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Controls;
using Datas.Common;
using Files;

namespace DalsaTor.ViewModels
{
    public class UserCenterDetailDataHandle:BasePage
    {
        /// <summary>
        /// Rows in display order; each constructor call puts a new collection here, so anyone
        /// holding the previous reference keeps the earlier posting's rows.
        /// </summary>
        public static ObservableCollection<PostDetailData> dataList = new ObservableCollection<PostDetailData>();
        public static List<String> picList = new List<string>();
        /// <summary>
        /// Collects phone, contact person, address, coordinates and content text for the current
        /// posting.
        /// </summary>
        public static Apps app = new Apps();
        private Pages<ObservableCollection<PostDetailData>>.Callback CallBack;
     
        public UserCenterDetailDataHandle(AppDataItem detail, Pages<ObservableCollection<PostDetailData>>.Callback callback)
        {
            Debugs.Print("Begin:UserCenterDetailDataHandle");
            CallBack = callback;

            // Fresh instances are needed because every row method only appends; reusing the old
            // ones would mix two postings.
            dataList = new ObservableCollection<PostDetailData>();
            picList = new List<string>();
            app = new Apps();
            LoadDetail(detail);

            Debugs.Print("End:UserCenterDetailDataHandle");
        }
        private void LoadDetail(AppDataItem detail)
        {
            Debugs.Print("Begin:LoadDetail");
            if (detail != null)
            {
                // With Z2 present, XInfo attributes are listed under the price; without Z2, XInfo
                // alone becomes the attribute rows.
                if (detail.Z2 != null)//有价格
                {
                    string[] z2 = detail.Z2.Split('|');

                    // px is null here, so ShowPrice always takes the XInfo array branch; a missing
                    // XInfo becomes an empty array and adds no attribute rows.
                    ShowPrice(z2,null, detail.XInfo != null ? detail.XInfo.Split('|') : new string[0]);
                    ShowCompany(detail.Company);
                    SetKeyandValue(null,null, VisibleType.Line);
                }
                else if (detail.XInfo != null) //有信息属性，没价格的情况: 发布要求类型信息 ，求购
                {
                    ShowTicket(detail.XInfo.Split('|'));
                    ShowCompany(detail.Company);
                    SetKeyandValue(null,null, VisibleType.Line);
                }
               
                // Contact, address and the later groups run whether or not price or attribute rows
                // were added.
                ShowContact( detail.PhoneNumber, detail.PhoneIm,detail.People);
                // Coordinates are parsed before the address so that the first address row can
                // carry the map image.
                bool haveMap = SetCoordinate(detail.MapCoordinate);
                ShowAddress(detail.Z3,haveMap);    
                ShowContent(detail.Content, detail.ContentExt);
                ShowCompanyDetails(detail.CompanyDetails);
                ShowNote(detail.Notes);

                ShowPicture(detail.Lpic);
            }
            else
            {
                // With no detail, only a message is shown; the callback below still fires, with an
                // empty list.
                Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show("没有详细信息");
                    });
       
            }
            // Fires once per load, after every row has been appended, and passes the static list
            // itself.
            if (CallBack != null)
            {
                CallBack(dataList);
            }
      

            Debugs.Print("End:LoadDetail");
        }

        private void ShowPrice(string[] z2,string px,string[]   x)
        {
            Debugs.Print("Begin:ShowPrice");
           
           
            // Z2 needs at least two '|' parts, label and amount, plus an optional unit that is
            // appended; e.g. "价格|100|元" gives a row "价格:" with value "100元".
            string price = z2[1];
            if (z2.Length == 3 && !String.IsNullOrEmpty(z2[2]))
            {
                price = price + z2[2];
            }
            SetPrice(z2[0], price);
            if (!String.IsNullOrEmpty(px))
            {
                String key = null;
                String value = null;
                PostDetailDataHandle.GetXInfoS(px, ref key, ref value);
                SetKeyandValue(key, value,VisibleType.None);
            }
            else if (x.Length > 0)
            {
               
                String[] key = new string[x.Length];
                String[] value = new string[x.Length];
                // GetXInfoA fills both arrays by index, one key and value per attribute; each pair
                // becomes a plain row.
                PostDetailDataHandle.GetXInfoA(x, ref key, ref value);

                for (int i = 0; i < key.Length; i++)
                {
                    SetKeyandValue(key[i], value[i],VisibleType.None);
                }
            }
           


            Debugs.Print("End:ShowPrice");
        }
        private void ShowTicket(string[] ticket)
        {
            Debugs.Print("Begin:ShowTicket");
            if (ticket.Length > 0)
            {
                String[] key = new string[ticket.Length];
                String[] value = new string[ticket.Length];

                PostDetailDataHandle.GetXInfoA(ticket, ref key, ref value);

                for (int i = 0; i < key.Length; i++)
                {
                    SetKeyandValue(key[i], value[i],VisibleType.None);
                }
            }
            Debugs.Print("End:ShowTicket");
        }
        private void ShowContact(string phone,string qq,string people)
        {
            Debugs.Print("Begin:ShowContact");
            bool haveContact = false;
            if (phone != null && phone.Length > 0)
            {
                haveContact = true;
                // The phone number uses the ValueWithLink style and is copied into app; QQ is
                // shown but not stored.
                SetKeyandValue("电话", phone, VisibleType.ValueWithLink);
                app.phone = phone;
            }

            if (qq != null && qq.Length > 0)
            {
                haveContact = true;
                SetKeyandValue("QQ", qq, VisibleType.None);

            }
            if (!String.IsNullOrEmpty(people))
            {
                haveContact = true;
                SetKeyandValue("联系人", people, VisibleType.None);
                app.people = people;
            }
            // A separator follows this group only when a phone number, QQ or contact person row
            // was added.
            if (haveContact)
            {
                SetKeyandValue(null,null, VisibleType.Line);
            }
            Debugs.Print("End:ShowContact");
        }
        private void ShowAddress(string address,bool haveMap)
        {
            Debugs.Print("Begin:ShowAddress");
            if (!String.IsNullOrEmpty(address))
            {
                List<string> key = new List<string>();
                List<string> value = new List<string>();
                // GetZ3 fills the key and value lists, which are then read pairwise by index.
                PostDetailDataHandle.GetZ3(address, ref key, ref value);
               
                int i = 0;
                for (; i < key.Count; i++)
                {
                    // Only the first address row shows the map image, and only when SetCoordinate
                    // found coordinates.
                    if (i == 0 && haveMap != false)
                    {
                        SetKeyandValue(key[i], value[i], VisibleType.Map);
                    }
                    else
                        SetKeyandValue(key[i], value[i],VisibleType.None);
                }
                // The address is stored even when GetZ3 yields no pairs, but the separator needs
                // at least one row.
                app.address = address;
                if (i > 0)
                {
                    SetKeyandValue(null,null, VisibleType.Line);
                }

            }
            Debugs.Print("End:ShowAddress");
        }
        private void ShowContent(string text, string textExt)
        {
            Debugs.Print("Begin:ShowContent");
            if (!string.IsNullOrEmpty(text))
            {
                if (textExt != null && textExt.Length > 0)
                {
                    // The extended text is kept only in app; the row shows the main content in the
                    // HyperLink style.
                    app.contentExt = textExt;
                }
                app.content = text;
                SetKeyandValue(null, app.content,VisibleType.HyperLink);
            }
            
            Debugs.Print("End:ShowContent");
        }
        private bool SetCoordinate(string coordinate)
        {
            Debugs.Print("Begin:SetCoordinate");
            if (!String.IsNullOrEmpty(coordinate))
            {
                // Coordinates arrive as longitude#latitude, e.g. "116.3#39.9" gives longitude
                // 116.3 and latitude 39.9; both parts must be present.
                string[] map = coordinate.Split('#');
                app.longtude = map[0];
                app.latitude = map[1];
                return true;
            }
            return false;
        }
        private void ShowPicture(string imageUri)
        {
            Debugs.Print("Begin:ShowPicture");
            if (imageUri == null)
                return;
            // URIs are separated by '|' and added to picList in their original order.
            String[] pic = imageUri.Split('|');
            if (pic != null)
            {
                int c = pic.Length;
                for (int i = 0; i < c; i++)
                {
                    // Each stored URI is converted from small form to big form before it is
                    // listed.
                    String tmpImageUri = Pictures.ConvertPicUri(Pictures.Types.Big, Pictures.Types.Small, pic[i]);
                    picList.Add(tmpImageUri);
                }
            }
   

            Debugs.Print("End:ShowPicture");
        }
        private void ShowCompanyDetails(string details)
        {
            Debugs.Print("Begin:ShowCompanyDetails");
            
            if (details != null && details.Length > 0)
            {
              
                 // Adds a separator, then a heading row, then the full introduction as its own
                 // row.
                 SetKeyandValue(null,null, VisibleType.Line);
                SetKeyCompany("公司介绍:");
                SetValueCompany(details);
            }
            Debugs.Print("Begin:ShowCompanyDetails");

        }
        private void ShowCompany(string company)
        {
            Debugs.Print("Begin:ShowCompany");
            if (!String.IsNullOrEmpty(company))
            {
                List<string> key = new List<string>();
                List<string> value = new List<string>();
                PostDetailDataHandle.GetZ3(company, ref key, ref value);
                for (int i = 0; i < key.Count; i++)
                {
                    // Every company pair except the one keyed "state" becomes a row.
                    if (key[i] != "state")
                    {
                        SetKeyandValue(key[i], value[i],VisibleType.None);
                    }
                }
            }
            Debugs.Print("End:ShowCompany");
        }
        private void ShowNote(string notes)
        {
            Debugs.Print("Begin:ShowTicket");
            if (!String.IsNullOrEmpty(notes))
            {
                SetNote(notes);
            }
            Debugs.Print("End:ShowTicket");
        }

       
        /// <summary>
        /// Chooses how SetKeyandValue styles a row: Line shows a separator, HyperLink shortened
        /// text with an expand link, Map a map image, ValueWithLink a linked value, and None plain
        /// text.
        /// </summary>
        private enum VisibleType{
 
            Line,
            HyperLink,
            Map,
            ValueWithLink,
            None
        }
        private void SetKeyandValue(string key,string value,VisibleType type)
        {
            Debugs.Print("Begin:SetKeyandValue_forUserCenter");
            PostDetailData pd = new PostDetailData();
          
            // Keys get a trailing colon; a null key, as in separators and content rows, leaves
            // KeyPD unset.
            if (key != null)
            {
                pd.KeyPD = key;
                pd.KeyPD += ":";
            }
       
            // Only Line rows show the separator; they still pass through the plain value branch
            // below with a null value.
            if(type==VisibleType.Line)
            {
                pd.LinePD = Visibility.Visible;
            }
            else
            {
                pd.LinePD = Visibility.Collapsed;
            }

            
            if (type == VisibleType.HyperLink)//详细留言
            {
                // PerfectExt supplies the shortened text shown in the row, while ValueWholePD
                // keeps the full text for expanding.
                String valueMores = Strings.PerfectExt(value, 20, 430, 2);
                pd.ValuePD = valueMores;
                pd.ValueWholePD = value;
                pd.ValueWidthPD = 410;
                pd.ValueForegroundPD = false;
              
                pd.LinkContentPD = "展开全部";
                // IsExceedLimit takes no arguments and is queried right after PerfectExt; the 展开全部
                // link shows only when it returns true.
                if (Strings.IsExceedLimit())
                {
                    pd.LinkisVisiblePD = Visibility.Visible;
                }
                else
                {
                    pd.LinkisVisiblePD = Visibility.Collapsed;
                }
               
                pd.NotePD = Visibility.Collapsed;

            }
            else if (type == VisibleType.ValueWithLink)//前进
            {
                // ValueWithLink rows fill ValueWithLinkPD instead of ValuePD.
                pd.ValueWithLinkPD = value;
                pd.LinkisVisiblePD = Visibility.Collapsed;
                pd.NotePD = Visibility.Collapsed;
            }
            else 
            {
                pd.ValuePD = value;
                pd.ValueForegroundPD = false;
                pd.LinkisVisiblePD = Visibility.Collapsed;
                pd.NotePD = Visibility.Collapsed;
            }
            
            // Map is tested separately because Map rows share the plain value branch above.
            if (type==VisibleType.Map)//地图
            {
                pd.MapImage = Visibility.Visible;
            }
            else
            {
                pd.MapImage = Visibility.Collapsed;
            }
            dataList.Add(pd);
            

            Debugs.Print("End:SetKeyandValue_forUserCenter");
        }

        private void SetNote(string value)
        {
            Debugs.Print("Begin:SetNote");
            PostDetailData pd = new PostDetailData();

            pd.ValueWidthPD = 410;
            pd.ValueForegroundPD = false;
            pd.LinePD = Visibility.Collapsed;
            pd.LinkisVisiblePD = Visibility.Collapsed;
            // Notes are the only rows that fill NotesPD and set NotePD to visible.
            pd.NotePD = Visibility.Visible;
            pd.NotesPD = value;
            pd.MapImage = Visibility.Collapsed;
            dataList.Add(pd);
            Debugs.Print("End:SetNote");
        }

        private void SetKeyCompany(string key)
        {
            Debugs.Print("Begin:SetKeyCompany");
            PostDetailData pd = new PostDetailData();
            pd.KeyPD = key;
            pd.ValueWidthPD = 410;
            pd.ValueForegroundPD = false;
            pd.LinePD = Visibility.Collapsed;
            pd.LinkisVisiblePD = Visibility.Collapsed;
            pd.NotePD = Visibility.Collapsed;
            pd.MapImage = Visibility.Collapsed;
            dataList.Add(pd);

            Debugs.Print("End:SetKeyCompany");
        }
        private void SetValueCompany(string value)
        {
            Debugs.Print("Begin:SetValueCompany");
            PostDetailData pd = new PostDetailData();
            pd.ValuePD = value;
            pd.ValueWidthPD = 410;
            pd.ValueForegroundPD = false;
            pd.LinePD = Visibility.Collapsed;
            pd.LinkisVisiblePD = Visibility.Collapsed;
            pd.NotePD = Visibility.Collapsed;
            pd.MapImage = Visibility.Collapsed;
            dataList.Add(pd);
            Debugs.Print("End:SetValueCompany");
        }

        private void SetPrice(String key, String value)
        {
            Debugs.Print("Begin:SetPrice");

            // A price row is dropped when either the label or the amount is empty.
            if (String.IsNullOrEmpty(key) || String.IsNullOrEmpty(value))
            {
                return;
            }
            PostDetailData pd = new PostDetailData();
            pd.KeyPD = key;
            pd.KeyPD += ":";
            pd.ValuePD = value;
            pd.ValueWidthPD = 410;
            // Price rows are the only rows that set ValueForegroundPD to true.
            pd.ValueForegroundPD = true;
            pd.LinePD = Visibility.Collapsed;
            pd.LinkisVisiblePD = Visibility.Collapsed;
            pd.NotePD = Visibility.Collapsed;
            pd.MapImage = Visibility.Collapsed;
            dataList.Add(pd);
            Debugs.Print("End:SetPrice");

        }
    }
}
