// The data set of the listing API stand-in (Server.cs). Category and city ids and dirnames, and
// Beijing's areas, are those of the app's built-in data (006_Datas AppInternalData), so downloads
// and lists line up with it.
namespace ApiServer;

/// <summary>A district (Pid = city id) or a business area (Pid = district id, with coordinates).</summary>
record Area(string Id, string Dir, string Pid, string Name, string Proid, string Hot, double Lon = 0, double Lat = 0);

/// <summary>A post. Price is z2 (label, value, unit); Other is the list's z3; Fields are its filter values.</summary>
record Post(string Id, string Buss, string Sub, string Title, string[] Price, string Other, string Fields,
    string Content, string Phone, string Person, string Owner, int Pics, string Date);

static class Data
{
    public const string CateVersion = "1.0.0.2", CityVersion = "1.0.0.2", AreaVersion = "1.0.0.1", FilterVersion = "1.0.0.1";

    // id, pid, dirname, name, sort, state, ishot (the built-in rows, and motuoche added since)
    public static readonly string[][] Categories = [
        ["1", "0", "house", "房产", "1", "1", "1"], ["8", "1", "zufang", "租房", "1", "1", "1"],
        ["9", "1", "ershoufang", "二手房", "2", "1", "0"], ["4", "0", "car", "车辆", "2", "1", "1"],
        ["29", "4", "ershouche", "二手车", "1", "1", "1"], ["30", "4", "zuche", "租车", "2", "1", "0"],
        ["31", "4", "motuoche", "摩托车", "3", "1", "0"], ["5", "0", "job", "招聘", "3", "1", "0"],
        ["12", "5", "jisuanji", "计算机", "1", "1", "0"], ["13", "5", "canyin", "餐饮服务", "2", "1", "0"]];

    // id, proid, hot, sort, dirname, name, tuan
    public static readonly string[][] Cities = [
        ["1", "1", "1", "1", "bj", "北京", "1"], ["2", "2", "1", "2", "sh", "上海", "1"], ["3", "3", "1", "3", "gz", "广州", "1"],
        ["4", "3", "0", "4", "sz", "深圳", "1"], ["5", "3", "0", "5", "fs", "佛山", "0"]];

    public static readonly Area[] Areas = [
        new("101", "chaoyang", "1", "朝阳", "1", "1"), new("1011", "guomao", "101", "国贸", "1", "1", 116.461, 39.909),
        new("1012", "wangjing", "101", "望京", "1", "0", 116.470, 39.996),
        new("102", "haidian", "1", "海淀", "1", "1"), new("1021", "zhongguancun", "102", "中关村", "1", "1", 116.316, 39.983),
        new("1022", "wudaokou", "102", "五道口", "1", "0", 116.338, 39.992),
        new("201", "pudong", "2", "浦东", "2", "1"), new("2011", "lujiazui", "201", "陆家嘴", "2", "1", 121.502, 31.238),
        new("202", "xuhui", "2", "徐汇", "2", "1"), new("2021", "xujiahui", "202", "徐家汇", "2", "1", 121.437, 31.195),
        new("301", "tianhe", "3", "天河", "3", "1"), new("3011", "tiyuxilu", "301", "体育西路", "3", "1", 113.325, 23.135),
        new("302", "yuexiu", "3", "越秀", "3", "0"), new("3021", "beijinglu", "302", "北京路", "3", "0", 113.270, 23.126),
        new("401", "nanshan", "4", "南山", "3", "1"), new("4011", "kejiyuan", "401", "科技园", "3", "1", 113.953, 22.540),
        new("402", "futian", "4", "福田", "3", "1"), new("4021", "huaqiangbei", "402", "华强北", "3", "1", 114.088, 22.547),
        new("501", "chancheng", "5", "禅城", "3", "1"), new("5011", "zumiao", "501", "祖庙", "3", "0", 113.112, 23.032)];

    // content, url, imagepath, rgb
    public static readonly string[][] HotKeys = [
        ["租房", "", "http://pic.example/hot/zufang.png", "#2E8B57"], ["二手车", "", "http://pic.example/hot/ershouche.png", "#1E90FF"],
        ["程序员", "", "http://pic.example/hot/jisuanji.png", "#FF8C00"], ["朝阳", "", "http://pic.example/hot/chaoyang.png", "#B22222"]];

    // name, password, id
    public static readonly List<string[]> Users = [["zhangsan", "zs8866ab", "10001"], ["lisi", "ls9527cd", "10002"]];

    // filter controls per top-level category: kind, field, title, then "name:value" options
    public static readonly Dictionary<string, string[][]> Filters = new()
    {
        ["house"] = [["ComboBox", "huxing", "户型", "不限:0", "一居:1", "两居:2", "三居:3"],
            ["ComboBox", "price", "租金", "不限:0", "2000元以下:0_2000", "2000-4000元:2000_4000", "4000元以上:4000_"],
            ["RadioBox", "agent", "来源", "个人:0", "经纪人:1"]],
        ["car"] = [["ComboBox", "price", "价格", "不限:0", "5万以下:0_5", "5-10万:5_10", "10万以上:10_"],
            ["RadioBox", "agent", "来源", "个人:0", "商家:1"]],
        ["job"] = [["ComboBox", "xinzi", "薪资", "不限:0", "3000元以下:0_3000", "3000-5000元:3000_5000", "5000元以上:5000_"]],
    };

    static readonly string[] Rooms = ["", "一居", "两居", "三居"];
    static readonly string[] BjBuss = ["guomao", "wangjing", "zhongguancun", "wudaokou"];

    // 24 flats to let in Beijing (more than one page of 20), then a few posts of other kinds and cities;
    // the app's built-in and served hot keywords (HotKeys) each find posts in Beijing
    public static readonly List<Post> Posts = [
        .. Enumerable.Range(0, 24).Select(i =>
        {
            int rooms = 1 + i % 3, price = 2000 + 300 * i, size = 40 + 20 * rooms;
            string buss = BjBuss[i % 4], name = Areas.First(a => a.Dir == buss).Name;
            return new Post($"{10000001 + i}", buss, "zufang", $"{name} {Rooms[rooms]} 整租 {price}元", ["租金", $"{price}", "元/月"],
                $"{rooms}室1厅 {size}平米", $"huxing={rooms}&price={price}&agent={i % 2}",
                $"{name}附近{Rooms[rooms]}房屋出租，{size}平米，家电齐全，拎包入住，随时看房。", $"1380000{i:D4}", i % 2 == 1 ? "王经理" : "李女士",
                Users[i % 2][0], i % 3, $"2012-06-{28 - i:D2}");
        }),
        new("20000001", "wudaokou", "ershoufang", "五道口 两居 满五唯一 急售", ["售价", "420", "万元"], "2室1厅 75平米",
            "huxing=2&price=420&agent=1", string.Join("\n", Enumerable.Range(1, 50).Select(n => $"第{n}条：南北通透，近地铁，学区房，满五唯一，随时看房。")),
            "13900001111", "赵先生", "lisi", 2, "2012-06-20"),
        new("20000002", "guomao", "ershouche", "个人一手 捷达 2010年 5万公里", ["价格", "4.5", "万元"], "2010年 5万公里",
            "price=4.5&agent=0", "个人二手汽车转让，车况良好，无事故，手续齐全。", "13700002222", "孙先生", "zhangsan", 1, "2012-06-25"),
        new("20000003", "zhongguancun", "jisuanji", "招聘 C#程序员 双休", ["月薪", "8000", "元"], "本科 3年经验",
            "xinzi=8000", "熟悉C#与Windows Phone开发，有客户端经验者优先。", "01062220000", "人事部", "lisi", 0, "2012-06-26"),
        new("20000004", "lujiazui", "zufang", "陆家嘴 一居 精装修 6500元", ["租金", "6500", "元/月"], "1室1厅 50平米",
            "huxing=1&price=6500&agent=0", "江景房，近地铁2号线。", "13600003333", "周小姐", "zhangsan", 1, "2012-06-24"),
        new("20000005", "xujiahui", "jisuanji", "招聘 测试工程师", ["月薪", "6000", "元"], "大专 1年经验",
            "xinzi=6000", "负责手机客户端测试。", "02164440000", "人事部", "lisi", 0, "2012-06-23"),
        new("20000006", "tiyuxilu", "canyin", "招聘 服务员 包吃住", ["月薪", "2500", "元"], "不限经验",
            "xinzi=2500", "天河体育西路餐厅招服务员若干名。", "02038880000", "陈经理", "zhangsan", 0, "2012-06-22"),
        new("20000007", "kejiyuan", "zuche", "科技园 商务车出租 日租", ["日租", "300", "元"], "7座 自动挡",
            "agent=1", "可带司机，长租优惠。", "13500004444", "吴先生", "lisi", 1, "2012-06-21"),
        new("20000008", "zhongguancun", "jisuanji", "招聘 手机卖场店员", ["月薪", "4000", "元"], "不限学历",
            "xinzi=4000", "中关村手机卖场招店员，负责新机及二手手机的回收与销售。", "01062230000", "刘经理", "zhangsan", 0, "2012-06-19"),
        new("20000009", "wangjing", "canyin", "招聘 餐厅收银员", ["月薪", "3000", "元"], "不限经验",
            "xinzi=3000", "望京餐厅招收银员，熟悉团购与优惠券核销。", "01064710000", "郑经理", "lisi", 0, "2012-06-18")];
}
