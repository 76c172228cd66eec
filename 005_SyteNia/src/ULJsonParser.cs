/*
 * Converts JSON reply text into TJsonData objects. Parse picks one private reader by ParseType.
 * Each reader parses the text with Newtonsoft.Json, either as a JObject walked by hand or by
 * deserializing straight into a typed class, and passes the filled holder to a TJsonData setter.
 * Most readers walk result only when infocode equals "000000", and four of them return null for
 * any other code. Rows held in arrays are read by position, so the order of values in each row
 * decides which field gets each one. ParseReport and IsNullParseData read only the status fields
 * and return a plain code or flag, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Datas.Common;

namespace SyteNia
{
    public class ULJsonParser
    {        
        /// <summary>
        /// An enum value with no case of its own falls back to ParseCategory. Exceptions thrown by
        /// JObject.Parse or by a reader are not caught here, so malformed JSON reaches the caller,
        /// apart from the failures that ParsePostList and parts of ParseSearchResult catch
        /// themselves.
        /// </summary>
        public TJsonData Parse(string sJson, ParseType type)
        {
            switch (type)
            {
                case(ParseType.CategoryType):
                    return ParseCategory(sJson);                    
                case(ParseType.CityType):
                    return ParseCityIndex(sJson);                    
                case(ParseType.PostListType):
                    return ParsePostList(sJson);
                case(ParseType.PostDetailType):
                    return ParsePostDetail(sJson);                    
                case(ParseType.ContentVersionCheckType):
                    return ParseContentVersionCheck(sJson); 
                case(ParseType.SearchResultType):
                    return ParseSearchResult(sJson);                    
                case(ParseType.HotKeyType):
                    return ParseHotKey(sJson);
                case(ParseType.LocationType):
                    return ParseLocation(sJson);                    
                case(ParseType.AreaType):
                    return ParseArea(sJson);
                case(ParseType.FilterTemplateType):
                    return ParseFilterTemplate(sJson);
                case(ParseType.LoginType):
                    return ParseLogin(sJson);
                case(ParseType.SigninType):
                    return ParseSignin(sJson);
                default:
                    return ParseCategory(sJson);                    
            } 
        }

        /// <summary>
        /// The info item is recorded before the code check. result must be a container of arrays,
        /// and each child whose first element is itself an array is treated as a group of rows.
        /// Each row is a positional array mapped to id, pid, dirname, name, sort, state and ishot.
        /// Example: the row ["12","3","car","Cars","1","1","0"] gives id 12, pid 3, dirname car,
        /// name Cars, sort 1, state 1, ishot 0. Values past the seventh are ignored, and a shorter
        /// row leaves the later fields unset.
        /// </summary>
        private TJsonData ParseCategory(string sJson)
        {
            JObject jobj = JObject.Parse(sJson);
            string infocode = (string)jobj["infocode"];
            string infotext = (string)jobj["infotext"];

            TJsonData tdata = new TJsonData();
            tdata.AddInfoItem(infocode, infotext);

            if (infocode == "000000")
            {
                // Every child of result must be a non-empty array, because the foreach casts each
                // child to JArray and then reads element 0. A child whose first element is a
                // scalar is skipped as a whole.
                IEnumerable<JToken> jtokens = jobj["result"].Children();
                foreach (JArray jarr_a in jtokens)
                {
                    if (jarr_a[0] is JArray)
                    {
                        foreach (JArray jarr in jarr_a)
                        {
                            TData td = new TData();
                            int index = 0;

                            foreach (JValue jv in jarr)
                            {
                                // The cast is applied to the raw object held by the JValue, so
                                // each row value must be a JSON string or null for this conversion
                                // to succeed.
                                string tmp = (string)jv.Value;

                                switch (index)
                                {
                                    case (0):
                                        td.id = tmp;
                                        break;
                                    case (1):
                                        td.pid = tmp;
                                        break;
                                    case (2):
                                        td.dirname = tmp;
                                        break;
                                    case (3):
                                        td.name = tmp;
                                        break;
                                    case (4):
                                        td.sort = tmp;
                                        break;
                                    case (5):
                                        td.state = tmp;
                                        break;
                                    case (6):
                                        td.ishot = tmp;
                                        break;
                                }
                                index++;
                            }
                            tdata.AddDataItem(td);
                        }
                    }
                }
            }
            else
            {
                // Any other infocode yields null, and the info item added above is discarded with
                // the object.
                tdata = null;
            }
            return tdata;
        }

        /// <summary>
        /// Deserializes the whole reply into TPostListData by property name, with no infocode
        /// check. If deserialization throws, the exception is caught and null post list data is
        /// stored instead. The returned TJsonData is therefore never null, and callers find a
        /// failure through its post list data.
        /// </summary>
        private TJsonData ParsePostList(string sJson)
        {
            TJsonData tdata = new TJsonData();

            TPostListData plist = null;          

            try
            {
                plist = JsonConvert.DeserializeObject<TPostListData>(sJson);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }   
            
            tdata.SetPostListData(plist);

            return tdata;            
        }

        /// <summary>
        /// Flattens the result object into name/value pairs. Scalar properties go to
        /// AddResultProperty, and arrays of scalars go to AddResultArray together with their
        /// length. The scalar properties of a nested object named user are added under their own
        /// names, with no user prefix. Other nested objects are skipped. When infocode is not
        /// "000000", a TJsonData holding only the code is still returned.
        /// </summary>
        private TJsonData ParsePostDetail(string sJson)
        {
            JObject jobj = JObject.Parse(sJson);
            string infocode = (string)jobj["infocode"];

            TJsonData tdata = new TJsonData();
            tdata.AddInfoCode(infocode);

            if (infocode == "000000")
            {
                JToken jt = jobj["result"];

                foreach (JToken jtoken in jt)
                {
                    if (jtoken is JProperty)
                    {
                        JProperty jproperty = jtoken as JProperty;

                        if (jproperty.Value is JValue)
                        {
                            JValue jv = (JValue)jproperty.Value;
                            string value = (string)jv.Value;
                                                        
                            tdata.AddResultProperty(jproperty.Name, value);
                        }
                        else if (jproperty.Value is JArray)
                        {   
                            JArray jarr = (JArray)jproperty.Value;
                            // The array is sized from jarr.Count, so every element must be a
                            // scalar. Example: ["a","b"] gives the count 2 and the values a and b.
                            string[] valuelist = new string[jarr.Count];
                            int index = 0;

                            foreach (JValue jv in jarr)
                            {   
                                valuelist[index] = (string)jv.Value;

                                index++;
                            }                            
                            tdata.AddResultArray(jproperty.Name, jarr.Count, valuelist);
                        }
                        else if (jproperty.Name == "user")
                        {
                            foreach (JToken jtoken2 in jproperty.Value)
                            {
                                if (jtoken2 is JProperty)
                                {
                                    JProperty jproperty2 = jtoken2 as JProperty;

                                    if (jproperty2.Value is JValue)
                                    {
                                        JValue jv = (JValue)jproperty2.Value;
                                        string value = (string)jv.Value;

                                        tdata.AddResultProperty(jproperty2.Name, value);
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }        
            return tdata;
        }

        /// <summary>
        /// Deserializes the entire reply into TContentVersionData with no try block, so a
        /// deserialization failure propagates to the caller. No infocode check is made.
        /// </summary>
        private TJsonData ParseContentVersionCheck(string sJson)
        {
            TJsonData tdata = new TJsonData();
            TContentVersionData cvdata = JsonConvert.DeserializeObject<TContentVersionData>(sJson);

            tdata.SetContentVerCheckData(cvdata);

            return tdata;
        }

        /// <summary>
        /// Builds a TSearchResult from three positional sources: result.dislocal, result.cate and
        /// the post array at result.list.result.l. It also copies the list's own infocode, infotext
        /// and p value. The result is stored whatever the top-level infocode is.
        /// </summary>
        private TJsonData ParseSearchResult(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);

            TSearchResult tsr = new TSearchResult();
            tsr.infocode = (string)jobj["infocode"];
            tsr.infotext = (string)jobj["infotext"];

            JArray jarr_loc = null;
            JArray jarr_cate = null;
            JArray jarr_post = null;
            
            // result is optional at this point. When result is absent, the three arrays stay null
            // and keyword is not set.
            if (jobj["result"] != null)
            {
                jarr_cate = jobj["result"]["cate"] as JArray;
                jarr_loc = jobj["result"]["dislocal"] as JArray;
                // As-casts give null when cate, dislocal or l exist but are not arrays. The try
                // block keeps a failing lookup inside list.result from ending the whole method,
                // and in that case jarr_post stays null.
                if (jobj["result"]["list"] != null && jobj["result"]["list"]["result"] != null)
                {
                    try
                    {
                        jarr_post = jobj["result"]["list"]["result"]["l"] as JArray;
                    }
                    catch (Exception ex)
                    {
                        string message = ex.Message;
                    }
                }
                tsr.tresult.keyword = (string)jobj["result"]["keyword"];
            }


            LocalItem local;
            int localindex;
            // The dislocal and cate loops require both arrays to be present, and each of their
            // children must be an array of strings. Each dislocal row gives one LocalItem.
            // Example: ["a","b","c","d"] sets local1 a, local2 b and local3 c, and d is discarded.
            foreach (JArray jarr in jarr_loc.Children())
            {
                local = new LocalItem();
                localindex = 0;

                foreach (JValue jv in jarr)
                {
                    string tmp = (string)jv.Value;

                    switch (localindex)
                    {
                        case (0):
                            local.local1 = tmp;
                            break;
                        case (1):
                            local.local2 = tmp;
                            break;
                        case (2):
                            local.local3 = tmp;
                            break;
                    }
                    localindex++;
                }
                tsr.tresult.llocal.Add(local);
            }

            CateItem cate;
            int cateindex;

            // Each cate row maps by position to id, name, dirName, postCount and state. Values
            // past the fifth are ignored.
            foreach(JArray jarr in jarr_cate.Children())
            {
                cate = new CateItem();
                cateindex = 0;

                foreach (JValue jv in jarr)
                {
                    string tmp = (string)jv.Value;

                    switch (cateindex)
                    {
                        case (0):
                            cate.id = tmp;
                            break;
                        case (1):
                            cate.name = tmp;
                            break;
                        case (2):
                            cate.dirName = tmp;
                            break;
                        case (3):
                            cate.postCount = tmp;
                            break;
                        case (4):
                            cate.state = tmp;
                            break;
                    }
                    cateindex++;
                }
                tsr.tresult.lcate.Add(cate);     
            }

            if(jobj["result"] != null)
            {
                if (jobj["result"]["list"] != null && jobj["result"]["list"]["infocode"] != null)
                    tsr.tresult.llist.infocode = jobj["result"]["list"]["infocode"].ToString();

                if (jobj["result"]["list"] != null && jobj["result"]["list"]["infotext"] != null)
                    tsr.tresult.llist.infotext = (string)jobj["result"]["list"]["infotext"];

                if (jobj["result"]["list"] != null && jobj["result"]["list"]["result"] != null)
                {
                    try
                    {
                        // Only the property named p is copied out of list.result; its l array is
                        // handled further down from jarr_post. If list.result is not an object,
                        // the exception is caught and p stays unset.
                        IEnumerable<JToken> jarr_children = jobj["result"]["list"]["result"].Children();
                        foreach (JToken jtoken in jarr_children)
                        {
                            if (jtoken is JProperty && ((JProperty)jtoken).Name == "p")
                            {
                                JProperty jproperty = jtoken as JProperty;
                                tsr.tresult.llist.sResult.p = (string)jproperty.Value;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string message = ex.Message;
                    }
                }
            }       

            // When jarr_post is null, sResult.l keeps whatever TSearchResult sets it to.
            if(jarr_post != null)
            {
                TPostListDataSubItem post;                               
                int postindex;

                foreach(JToken jpost in jarr_post.Children())
                {
                    post = new TPostListDataSubItem();
                    postindex = 0;

                    // Post fields are assigned by property order, not by property name. The first
                    // property goes to d and the second to t, followed by z1, p, sortid, z2, z3
                    // and i. A reply that reorders or drops a property therefore shifts every
                    // later field. Each post must be an object, and every property value must be a
                    // scalar so that it converts to a string.
                    foreach (JProperty jp in jpost)
                    {
                        string tmp = (string)jp.Value;

                        switch (postindex)
                        {
                            case (0):
                                post.d = tmp;
                                break;
                            case (1):
                                post.t = tmp;
                                break;
                            case (2):
                                post.z1 = tmp;
                                break;
                            case (3):
                                post.p = tmp;
                                break;
                            case(4):
                                post.sortid = tmp;
                                break;
                            case(5):
                                post.z2 = tmp;
                                break;
                            case(6):
                                post.z3 = tmp;
                                break;
                            case(7):
                                post.i = tmp;
                                break;
                        }
                        postindex++;                       
                    }

                    tsr.tresult.llist.sResult.l.Add(post);                     
                }
            }

            // The search result is stored even when infocode is not "000000", so callers must
            // inspect tsr.infocode themselves.
            tdata.SetSearchResultData(tsr);

            return tdata;
        }

        /// <summary>
        /// Reads the same nested shape as ParseCategory, with groups of positional rows mapped to
        /// content, url, imagepath and rgb. Values past the fourth are ignored. The item list is
        /// created before the code check, so a successful reply with no rows gives an empty list.
        /// Any other infocode returns null.
        /// </summary>
        private TJsonData ParseHotKey(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);

            THotKeyData thotkey = new THotKeyData();
            thotkey._HotKeyItems = new List<HotKeyItem>(); 

            thotkey.infocode = (string)jobj["infocode"];
            thotkey.infotext = (string)jobj["infotext"];

            if (thotkey.infocode == "000000")
            {
                IEnumerable<JToken> jtokens = jobj["result"].Children();
                foreach (JArray jarr_a in jtokens)
                {
                    if (jarr_a[0] is JArray)
                    {
                        foreach (JArray jarr in jarr_a)
                        {
                            HotKeyItem hki = new HotKeyItem();
                            int index = 0;

                            foreach (JValue jv in jarr)
                            {
                                string tmp = (string)jv.Value;

                                switch (index)
                                {
                                    case (0):
                                        hki.content = tmp;
                                        break;
                                    case(1):
                                        hki.url = tmp;
                                        break;
                                    case (2):
                                        hki.imagepath = tmp;
                                        break;
                                    case (3):
                                        hki.rgb = tmp;
                                        break;
                                }
                                index++;
                            }
                            thotkey._HotKeyItems.Add(hki);
                        }
                    }
                }
                tdata.SetHotKeyData(thotkey);
            }
            else
            {
                tdata = null;
            }
            return tdata;
        }

        /// <summary>
        /// Reads the same nested row shape as ParseCategory, but it walks result whatever infocode
        /// is and never returns null. result must therefore be present in every reply passed here.
        /// Rows map to id, proid, hot, sort, dirname, name and tuan, and values past the seventh
        /// are ignored.
        /// </summary>
        private TJsonData ParseCityIndex(string sJson)
        {
            JObject jobj = JObject.Parse(sJson);
            string infocode = (string)jobj["infocode"];
            string infotext = (string)jobj["infotext"];

            TJsonData tdata = new TJsonData();
            tdata.AddInfoItem(infocode, infotext);

            IEnumerable<JToken> jtokens = jobj["result"].Children();
            foreach (JArray jarr_a in jtokens)
            {
                if (jarr_a[0] is JArray)
                {
                    foreach (JArray jarr in jarr_a)
                    {
                        TCityIndexData td = new TCityIndexData();
                        int index = 0;

                        foreach (JValue jv in jarr)
                        {
                            string tmp = (string)jv.Value;

                            switch (index)
                            {
                                case (0):
                                    td.id = tmp;
                                    break;
                                case (1):
                                    td.proid = tmp;
                                    break;
                                case (2):
                                    td.hot = tmp;
                                    break;
                                case (3):
                                    td.sort = tmp;
                                    break;
                                case (4):
                                    td.dirname = tmp;
                                    break;
                                case (5):
                                    td.name = tmp;
                                    break;
                                case (6):
                                    td.tuan = tmp;
                                    break;
                            }
                            index++;
                        }
                        tdata.AddCityIndexDataItem(td);
                    }
                }
            }            
            return tdata;
        }

        /// <summary>
        /// city, area and buss are each optional arrays. Their first three scalar entries become
        /// id, dirName and name, and later entries are ignored. Example: city ["5","ca","City
        /// A","x"] gives id 5, dirName ca and name City A. A missing key leaves that item unset. On
        /// success the location is stored even when result is absent; any other infocode returns
        /// null.
        /// </summary>
        private TJsonData ParseLocation(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);

            TLocationData locdata = new TLocationData();
            locdata._ResultItems = new ResultItem();
            locdata.infocode = (string)jobj["infocode"];
            locdata.infotext = (string)jobj["infotext"];

            if (locdata.infocode == "000000")
            {
                if (jobj["result"] != null)
                {
                    if (jobj["result"]["city"] != null)
                    {
                        int index = 0;
                        locdata._ResultItems.city = new CityItem();

                        foreach (JToken t in jobj["result"]["city"])
                        {
                            // index advances only on scalar entries, so a nested array in the list
                            // does not take up one of the three slots. The index <= 2 check stops
                            // any assignment after the name.
                            if (t is JValue && index <= 2)
                            {
                                JValue v = t as JValue;
                                if (index == 0)
                                {
                                    locdata._ResultItems.city.id = (string)v.Value;
                                }
                                else if (index == 1)
                                {
                                    locdata._ResultItems.city.dirName = (string)v.Value;
                                }
                                else if (index == 2)
                                {
                                    locdata._ResultItems.city.name = (string)v.Value;
                                }

                                index++;
                            }
                        }
                    }

                    // Handled the same way as city, but the values go into a new AreaItem.
                    if (jobj["result"]["area"] != null)
                    {
                        int index = 0;
                        locdata._ResultItems.area = new AreaItem();

                        foreach (JToken t in jobj["result"]["area"])
                        {
                            if (t is JValue && index <= 2)
                            {
                                JValue v = t as JValue;
                                if (index == 0)
                                {
                                    locdata._ResultItems.area.id = (string)v.Value;
                                }
                                else if (index == 1)
                                {
                                    locdata._ResultItems.area.dirName = (string)v.Value;
                                }
                                else if (index == 2)
                                {
                                    locdata._ResultItems.area.name = (string)v.Value;
                                }

                                index++;
                            }
                        }
                    }

                    // Handled the same way as city, but the values go into a new BussItem.
                    if (jobj["result"]["buss"] != null)
                    {
                        int index = 0;
                        locdata._ResultItems.buss = new BussItem();

                        foreach (JToken t in jobj["result"]["buss"])
                        {
                            if (t is JValue && index <= 2)
                            {
                                JValue v = t as JValue;
                                if (index == 0)
                                {
                                    locdata._ResultItems.buss.id = (string)v.Value;
                                }
                                else if (index == 1)
                                {
                                    locdata._ResultItems.buss.dirName = (string)v.Value;
                                }
                                else if (index == 2)
                                {
                                    locdata._ResultItems.buss.name = (string)v.Value;
                                }

                                index++;
                            }
                        }
                    }
                }
                tdata.SetLocationData(locdata);
            }
            else
            {
                tdata = null;
            }

            return tdata;
        }

        /// <summary>
        /// On success, result must be present, while ver and area inside it are optional. area
        /// holds groups of positional rows, as in ParseCategory, mapped in a different order: id,
        /// dirName, pid, name, proid and hot. Any other infocode returns null.
        /// </summary>
        private TJsonData ParseArea(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);
            
            TArea tarea = new TArea();
            tarea.infocode = (string)jobj["infocode"];
            tarea.infotext = (string)jobj["infotext"];

            if(tarea.infocode == "000000")
            {
                if (jobj["result"]["ver"] != null)
                {
                    tarea.tresult.ver = (string)jobj["result"]["ver"];
                }
                if (jobj["result"]["area"] != null)
                {
                    IEnumerable<JToken> jarr_child = jobj["result"]["area"].Children();
                    foreach (JToken jarr_chlid in jarr_child)
                    {
                        // jarr_chlid is typed as JToken and is indexed directly, so every child of
                        // area must be a non-empty array. A group whose first element is a scalar
                        // is skipped.
                        if (jarr_chlid[0] is JArray)
                        {
                            foreach (JArray jarr in jarr_chlid)
                            {
                                TAreaItem areaItem = new TAreaItem();
                                int index = 0;

                                foreach (JValue jv in jarr)
                                {
                                    string tmp = (string)jv.Value;

                                    switch (index)
                                    {
                                        case (0):
                                            areaItem.id = tmp;
                                            break;
                                        case (1):
                                            areaItem.dirName = tmp;
                                            break;
                                        case (2):
                                            areaItem.pid = tmp;
                                            break;
                                        case (3):
                                            areaItem.name = tmp;
                                            break;
                                        case (4):
                                            areaItem.proid = tmp;
                                            break;
                                        case (5):
                                            areaItem.hot = tmp;
                                            break;
                                    }
                                    index++;
                                }
                                tarea.tresult.lArea.Add(areaItem);
                            }
                        }
                    }
                }
                tdata.SetAreaData(tarea);
            }
            else
            {
                tdata = null;
            }
            
            return tdata;
        }
        

        /// <summary>
        /// Rows map to cateid, dirname, content and versionnumber, and content is URL-decoded:
        /// "a%20b" and "a+b" both become "a b". Children of result that are not arrays are skipped
        /// through the as-cast. When infocode is not "000000", an empty TJsonData without filter
        /// data is returned rather than null.
        /// </summary>
        private TJsonData ParseFilterTemplate(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);

            TFilterTemplate ftemplate = new TFilterTemplate();
            ftemplate.infocode = (string)jobj["infocode"];
            ftemplate.infotext = (string)jobj["infotext"];

            if(ftemplate.infocode == "000000")
            {
                IEnumerable<JToken> jarr_result = jobj["result"].Children();
                foreach (JToken jtoken in jarr_result)
                {
                    JArray jarr_catliset = jtoken as JArray;
                    // The as-cast lets scalar children through without an exception. A non-empty
                    // array is still needed before element 0 is checked.
                    if (jarr_catliset != null && jarr_catliset[0] is JArray)
                    {
                        foreach (JArray jarr in jarr_catliset)
                        {
                            TFilterTemplateItem ft = new TFilterTemplateItem();
                            int index = 0;

                            foreach (JValue jv in jarr)
                            {
                                string tmp = (string)jv.Value;

                                switch (index)
                                {
                                    case (0):
                                        ft.cateid = tmp;
                                        break;
                                    case (1):
                                        ft.dirname = tmp;
                                        break;
                                    case (2):
                                        ft.content = HttpUtility.UrlDecode(tmp);
                                        break;
                                    case (3):
                                        ft.versionnumber = tmp;
                                        break;
                                }
                                index++;
                            }
                            ftemplate.tresult.itemlist.Add(ft);
                        }
                    }
                }
                tdata.SetFilterTemplateData(ftemplate);
            }
            return tdata;
        }

        /// <summary>
        /// Copies result.result and result.userid only on success, and each only when present. On
        /// success, result itself must exist. The login holder is stored in every case, so a failed
        /// login still carries infocode and infotext, with tresult left as TLogin initialises it.
        /// </summary>
        private TJsonData ParseLogin(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);

            TLogin login = new TLogin();
            login.infocode = (string)jobj["infocode"];
            login.infotext = (string)jobj["infotext"];
            if(login.infocode == "000000")
            {
                if (jobj["result"]["result"] != null)
                {
                    login.tresult.result = (string)jobj["result"]["result"];
                }
                if (jobj["result"]["userid"] != null)
                {
                    login.tresult.userid = (string)jobj["result"]["userid"];
                }
            }
            tdata.SetLoginData(login);
            return tdata; 
        }
        
        /// <summary>
        /// Unlike the other readers, infotext is copied only on success or for the code "200106".
        /// For any other code, infotext stays unset. On success the userid is read, and
        /// message.result is read only when a nested message object has a result.
        /// </summary>
        private TJsonData ParseSignin(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);

            TSigninData signin = new TSigninData();
            signin.infocode = (string)jobj["infocode"];
            if(signin.infocode == "000000")
            {
                signin.infotext = (string)jobj["infotext"];
                if (jobj["result"]["userid"] != null)
                {
                    signin.tresult.userid = (string)jobj["result"]["userid"];
                }
                if (jobj["result"]["message"] != null && jobj["result"]["message"]["result"] != null)
                {
                    signin.tresult.message.result = (string)jobj["result"]["message"]["result"];
                }
            }
            else if(signin.infocode == "200106")
            {
                // For this code, infotext must be an object, and its name property becomes the
                // text.
                if(jobj["infotext"]["name"] != null)
                    signin.infotext = (string)jobj["infotext"]["name"];
            }
            tdata.SetSigninData(signin);

            return tdata;
        }
        
        /// <summary>
        /// Static and independent of any instance. It returns 0 when infocode is "000000" and
        /// result.stat is exactly "true", 1 when infocode is "200117" with a non-empty infotext,
        /// and -1 in every other case. Example: stat "True" returns -1, because CompareTo is
        /// case-sensitive. The ReportResult is filled but only the integer leaves the method.
        /// </summary>
        public static int ParseReport(string sJson)
        {
            TJsonData tdata = new TJsonData();

            JObject jobj = JObject.Parse(sJson);

            ReportResult reportResult = new ReportResult();
            int iResult = -1;

            reportResult.infocode = (string)jobj["infocode"];
            reportResult.infotext = (string)jobj["infotext"];

            if (reportResult.infocode == "000000")
            {
                // On success, result must be present, and stat must be a string for CompareTo to
                // be called on it.
                if (jobj["result"]["stat"] != null)
                {
                    reportResult.result.stat = (string)jobj["result"]["stat"];
                    if(reportResult.result.stat.CompareTo("true") == 0)
                    {
                        iResult = 0;
                    }
                }                
            }
            else if (reportResult.infocode == "200117")
            {
                if (!string.IsNullOrEmpty(reportResult.infotext))
                {
                    string str = reportResult.infotext;
                    iResult = 1;
                }
            }

            return iResult;
        }

        /// <summary>
        /// Returns true when infocode differs from "000000", including when infocode is missing and
        /// reads as null, and in that case overwrites infotext with the reply's text. On success it
        /// returns false and leaves infotext as the caller passed it.
        /// </summary>
        public bool IsNullParseData(string sJson, ref string infotext)
        {
            bool bRet = false;
            JObject jobj = JObject.Parse(sJson);
            string code = (string)jobj["infocode"];
            if (code != "000000")
            {
                bRet = true;
                infotext = (string)jobj["infotext"];
            }                

            return bRet;
        }
    }

    /// <summary>
    /// Which reply Parse reads; see the switch in ULJsonParser.Parse.
    /// </summary>
    public enum ParseType
    {
        CategoryType,
        CityType,
        PostListType,
        PostDetailType,
        ContentVersionCheckType,
        SearchResultType,
        HotKeyType,
        LocationType,
        AreaType,
        FilterTemplateType,
        LoginType,
        SigninType
    }
}
