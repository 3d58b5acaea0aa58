/*
 * Holds integer constants named L followed by their own value, from L1 up to L6051, in blocks
 * grouped by hundreds. Each name matches its value, so no two constants share a value and the
 * blocks ascend without overlap. The struct declares nothing but these constants, so callers use
 * forms such as AppLocalizeConst.L101 and never need an instance. Being const int, the values can
 * serve as switch case labels. They are also copied into calling code at compile time, so callers
 * in another assembly keep an old number until they are rebuilt. The tutorial progress file in
 * this document imports the struct under the alias LocalizeConstant.
 */
using UnityEngine;

/// <summary>
/// Localize Importer に基づき生成、編集しないで下さい。
/// </summary>
public struct AppLocalizeConst {
	
	/// <summary>
	/// First block: L1 through L35, thirty-five values in unbroken sequence, and the only block
	/// below 100.
	/// </summary>
	public const int				L1                          = 1;
    public const int                L2                          = 2;
    public const int                L3                          = 3;
    public const int                L4                          = 4;
    public const int                L5                          = 5;
    public const int                L6                          = 6;
    public const int                L7                          = 7;
    public const int                L8                          = 8;
    public const int                L9                          = 9;
    public const int                L10                         = 10;
    public const int                L11                         = 11;
    public const int                L12                         = 12;
    public const int                L13                         = 13;
    public const int                L14                         = 14;
    public const int                L15                         = 15;
    public const int                L16                         = 16;
    public const int                L17                         = 17;
    public const int                L18                         = 18;
    public const int                L19                         = 19;
    public const int                L20                         = 20;
    public const int                L21                         = 21;
    public const int                L22                         = 22;
    public const int                L23                         = 23;
    public const int                L24                         = 24;
    public const int                L25                         = 25;
    public const int                L26                         = 26;
    public const int                L27                         = 27;
    public const int                L28                         = 28;
    public const int                L29                         = 29;
    public const int                L30                         = 30;
    public const int                L31                         = 31;
    public const int                L32                         = 32;
    public const int                L33                         = 33;
    public const int                L34                         = 34;
    public const int                L35                         = 35;

    /// <summary>
    /// L101 through L139, thirty-nine consecutive values; like the block above, it starts one past
    /// the hundred, so 100 itself has no name here.
    /// </summary>
    public const int				L101                        = 101;
    public const int                L102                        = 102;
    public const int                L103                        = 103;
    public const int                L104                        = 104;
    public const int                L105                        = 105;
    public const int                L106                        = 106;
    public const int                L107                        = 107;
    public const int                L108                        = 108;
    public const int                L109                        = 109;
    public const int                L110                        = 110;
    public const int                L111                        = 111;
    public const int                L112                        = 112;
    public const int                L113                        = 113;
    public const int                L114                        = 114;
    public const int                L115                        = 115;
    public const int                L116                        = 116;
    public const int                L117                        = 117;
    public const int                L118                        = 118;
    public const int                L119                        = 119;
    public const int                L120                        = 120;
    public const int                L121                        = 121;
    public const int                L122                        = 122;
    public const int                L123                        = 123;
    public const int                L124                        = 124;
    public const int                L125                        = 125;
    public const int                L126                        = 126;
    public const int                L127                        = 127;
    public const int                L128                        = 128;
    public const int                L129                        = 129;
    public const int                L130                        = 130;
    public const int                L131                        = 131;
    public const int                L132                        = 132;
    public const int                L133                        = 133;
    public const int                L134                        = 134;
    public const int                L135                        = 135;
    public const int                L136                        = 136;
    public const int                L137                        = 137;
    public const int                L138                        = 138;
    public const int                L139                        = 139;

    /// <summary>
    /// L201 through L213, thirteen consecutive values, again starting one past the hundred.
    /// </summary>
    public const int                L201                        = 201;
    public const int                L202                        = 202;
    public const int                L203                        = 203;
    public const int                L204                        = 204;
    public const int                L205                        = 205;
    public const int                L206                        = 206;
    public const int                L207                        = 207;
    public const int                L208                        = 208;
    public const int                L209                        = 209;
    public const int                L210                        = 210;
    public const int                L211                        = 211;
    public const int                L212                        = 212;
    public const int                L213                        = 213;

    /// <summary>
    /// L301 through L306, six consecutive values.
    /// </summary>
    public const int                L301                        = 301;
    public const int                L302                        = 302;
    public const int                L303                        = 303;
    public const int                L304                        = 304;
    public const int                L305                        = 305;
    public const int                L306                        = 306;

    /// <summary>
    /// L401 through L405, five consecutive values.
    /// </summary>
    public const int                L401                        = 401;
    public const int                L402                        = 402;
    public const int                L403                        = 403;
    public const int                L404                        = 404;
    public const int                L405                        = 405;

    /// <summary>
    /// L501 through L505; the next block resumes at L507, so code stepping upward from 501 by one
    /// can't assume every number it reaches has a constant here.
    /// </summary>
    public const int                L501                        = 501;
    public const int                L502                        = 502;
    public const int                L503                        = 503;
    public const int                L504                        = 504;
    public const int                L505                        = 505;

    /// <summary>
    /// L507 through L517, eleven consecutive values; with the block above, the 500s hold sixteen
    /// constants.
    /// </summary>
    public const int                L507                        = 507;
    public const int                L508                        = 508;
    public const int                L509                        = 509;
    public const int                L510                        = 510;
    public const int                L511                        = 511;
    public const int                L512                        = 512;
    public const int                L513                        = 513;
    public const int                L514                        = 514;
    public const int                L515                        = 515;
    public const int                L516                        = 516;
    public const int                L517                        = 517;

    /// <summary>
    /// L601 through L605, five values; as in the 500s, numbering resumes at L607 rather than
    /// continuing straight on.
    /// </summary>
    public const int                L601                        = 601;
    public const int                L602                        = 602;
    public const int                L603                        = 603;
    public const int                L604                        = 604;
    public const int                L605                        = 605;


    /// <summary>
    /// L607 through L617, eleven consecutive values, giving the 600s sixteen constants across the
    /// two blocks.
    /// </summary>
    public const int                L607                        = 607;
    public const int                L608                        = 608;
    public const int                L609                        = 609;
    public const int                L610                        = 610;
    public const int                L611                        = 611;
    public const int                L612                        = 612;
    public const int                L613                        = 613;
    public const int                L614                        = 614;
    public const int                L615                        = 615;
    public const int                L616                        = 616;
    public const int                L617                        = 617;

    /// <summary>
    /// L701 through L714, fourteen consecutive values.
    /// </summary>
    public const int                L701                        = 701;
    public const int                L702                        = 702;
    public const int                L703                        = 703;
    public const int                L704                        = 704;
    public const int                L705                        = 705;
    public const int                L706                        = 706;
    public const int                L707                        = 707;
    public const int                L708                        = 708;
    public const int                L709                        = 709;
    public const int                L710                        = 710;
    public const int                L711                        = 711;
    public const int                L712                        = 712;
    public const int                L713                        = 713;
    public const int                L714                        = 714;

    /// <summary>
    /// Nine constants: L801 and L802, then L804 through L810, so 803 is not among the names.
    /// </summary>
    public const int                L801                        = 801;
    public const int                L802                        = 802;
    public const int                L804                        = 804;
    public const int                L805                        = 805;
    public const int                L806                        = 806;
    public const int                L807                        = 807;
    public const int                L808                        = 808;
    public const int                L809                        = 809;
    public const int                L810                        = 810;

    /// <summary>
    /// L901 through L961, sixty-one consecutive values, the longest unbroken block below 1000.
    /// </summary>
    public const int                L901                        = 901;
    public const int                L902                        = 902;
    public const int                L903                        = 903;
    public const int                L904                        = 904;
    public const int                L905                        = 905;
    public const int                L906                        = 906;
    public const int                L907                        = 907;
    public const int                L908                        = 908;
    public const int                L909                        = 909;
    public const int                L910                        = 910;
    public const int                L911                        = 911;
    public const int                L912                        = 912;
    public const int                L913                        = 913;
    public const int                L914                        = 914;
    public const int                L915                        = 915;
    public const int                L916                        = 916;
    public const int                L917                        = 917;
    public const int                L918                        = 918;
    public const int                L919                        = 919;
    public const int                L920                        = 920;
    public const int                L921                        = 921;
    public const int                L922                        = 922;
    public const int                L923                        = 923;
    public const int                L924                        = 924;
    public const int                L925                        = 925;
    public const int                L926                        = 926;
    public const int                L927                        = 927;
    public const int                L928                        = 928;
    public const int                L929                        = 929;
    public const int                L930                        = 930;
    public const int                L931                        = 931;
    public const int                L932                        = 932;
    public const int                L933                        = 933;
    public const int                L934                        = 934;
    public const int                L935                        = 935;
    public const int                L936                        = 936;
    public const int                L937                        = 937;
    public const int                L938                        = 938;
    public const int                L939                        = 939;
    public const int                L940                        = 940;
    public const int                L941                        = 941;
    public const int                L942                        = 942;
    public const int                L943                        = 943;
    public const int                L944                        = 944;
    public const int                L945                        = 945;
    public const int                L946                        = 946;
    public const int                L947                        = 947;
    public const int                L948                        = 948;
    public const int                L949                        = 949;
    public const int                L950                        = 950;
    public const int                L951                        = 951;
    public const int                L952                        = 952;
    public const int                L953                        = 953;
    public const int                L954                        = 954;
    public const int                L955                        = 955;
    public const int                L956                        = 956;
    public const int                L957                        = 957;
    public const int                L958                        = 958;
    public const int                L959                        = 959;
    public const int                L960                        = 960;
    public const int                L961                        = 961;

    /// <summary>
    /// L1001 through L1033, thirty-three consecutive values; from here the names carry four digits,
    /// still equal to their values.
    /// </summary>
    public const int                L1001                       = 1001;
    public const int                L1002                       = 1002;
    public const int                L1003                       = 1003;
    public const int                L1004                       = 1004;
    public const int                L1005                       = 1005;
    public const int                L1006                       = 1006;
    public const int                L1007                       = 1007;
    public const int                L1008                       = 1008;
    public const int                L1009                       = 1009;
    public const int                L1010                       = 1010;
    public const int                L1011                       = 1011;
    public const int                L1012                       = 1012;
    public const int                L1013                       = 1013;
    public const int                L1014                       = 1014;
    public const int                L1015                       = 1015;
    public const int                L1016                       = 1016;
    public const int                L1017                       = 1017;
    public const int                L1018                       = 1018;
    public const int                L1019                       = 1019;
    public const int                L1020                       = 1020;
    public const int                L1021                       = 1021;
    public const int                L1022                       = 1022;
    public const int                L1023                       = 1023;
    public const int                L1024                       = 1024;
    public const int                L1025                       = 1025;
    public const int                L1026                       = 1026;
    public const int                L1027                       = 1027;
    public const int                L1028                       = 1028;
    public const int                L1029                       = 1029;
    public const int                L1030                       = 1030;
    public const int                L1031                       = 1031;
    public const int                L1032                       = 1032;
    public const int                L1033                       = 1033;

    /// <summary>
    /// L1101 through L1104, four consecutive values.
    /// </summary>
    public const int                L1101                       = 1101;
    public const int                L1102                       = 1102;
    public const int                L1103                       = 1103;
    public const int                L1104                       = 1104;

    /// <summary>
    /// Fifty-five constants: L1201 through L1210, then L1213 through L1257. Any offset arithmetic
    /// across this block must allow for the step from 1210 to 1213.
    /// </summary>
    public const int                L1201                       = 1201;
    public const int                L1202                       = 1202;
    public const int                L1203                       = 1203;
    public const int                L1204                       = 1204;
    public const int                L1205                       = 1205;
    public const int                L1206                       = 1206;
    public const int                L1207                       = 1207;
    public const int                L1208                       = 1208;
    public const int                L1209                       = 1209;
    public const int                L1210                       = 1210;
    public const int                L1213                       = 1213;
    public const int                L1214                       = 1214;
    public const int                L1215                       = 1215;
    public const int                L1216                       = 1216;
    public const int                L1217                       = 1217;
    public const int                L1218                       = 1218;
    public const int                L1219                       = 1219;
    public const int                L1220                       = 1220;
    public const int                L1221                       = 1221;
    public const int                L1222                       = 1222;
    public const int                L1223                       = 1223;
    public const int                L1224                       = 1224;
    public const int                L1225                       = 1225;
    public const int                L1226                       = 1226;
    public const int                L1227                       = 1227;
    public const int                L1228                       = 1228;
    public const int                L1229                       = 1229;
    public const int                L1230                       = 1230;
    public const int                L1231                       = 1231;
    public const int                L1232                       = 1232;
    public const int                L1233                       = 1233;
    public const int                L1234                       = 1234;
    public const int                L1235                       = 1235;
    public const int                L1236                       = 1236;
    public const int                L1237                       = 1237;
    public const int                L1238                       = 1238;
    public const int                L1239                       = 1239;
    public const int                L1240                       = 1240;
    public const int                L1241                       = 1241;
    public const int                L1242                       = 1242;
    public const int                L1243                       = 1243;
    public const int                L1244                       = 1244;
    public const int                L1245                       = 1245;
    public const int                L1246                       = 1246;
    public const int                L1247                       = 1247;
    public const int                L1248                       = 1248;
    public const int                L1249                       = 1249;
    public const int                L1250                       = 1250;
    public const int                L1251                       = 1251;
    public const int                L1252                       = 1252;
    public const int                L1253                       = 1253;
    public const int                L1254                       = 1254;
    public const int                L1255                       = 1255;
    public const int                L1256                       = 1256;
    public const int                L1257                       = 1257;

    /// <summary>
    /// L1301 through L1345, forty-five consecutive values.
    /// </summary>
    public const int                L1301                       = 1301;
    public const int                L1302                       = 1302;
    public const int                L1303                       = 1303;
    public const int                L1304                       = 1304;
    public const int                L1305                       = 1305;
    public const int                L1306                       = 1306;
    public const int                L1307                       = 1307;
    public const int                L1308                       = 1308;
    public const int                L1309                       = 1309;
    public const int                L1310                       = 1310;
    public const int                L1311                       = 1311;
    public const int                L1312                       = 1312;
    public const int                L1313                       = 1313;
    public const int                L1314                       = 1314;
    public const int                L1315                       = 1315;
    public const int                L1316                       = 1316;
    public const int                L1317                       = 1317;
    public const int                L1318                       = 1318;
    public const int                L1319                       = 1319;
    public const int                L1320                       = 1320;
    public const int                L1321                       = 1321;
    public const int                L1322                       = 1322;
    public const int                L1323                       = 1323;
    public const int                L1324                       = 1324;
    public const int                L1325                       = 1325;
    public const int                L1326                       = 1326;
    public const int                L1327                       = 1327;
    public const int                L1328                       = 1328;
    public const int                L1329                       = 1329;
    public const int                L1330                       = 1330;
    public const int                L1331                       = 1331;
    public const int                L1332                       = 1332;
    public const int                L1333                       = 1333;
    public const int                L1334                       = 1334;
    public const int                L1335                       = 1335;
    public const int                L1336                       = 1336;
    public const int                L1337                       = 1337;
    public const int                L1338                       = 1338;
    public const int                L1339                       = 1339;
    public const int                L1340                       = 1340;
    public const int                L1341                       = 1341;
    public const int                L1342                       = 1342;
    public const int                L1343                       = 1343;
    public const int                L1344                       = 1344;
    public const int                L1345                       = 1345;

    /// <summary>
    /// L1400 through L1406, seven values; this is the first block whose lowest constant sits on the
    /// round hundred, while every earlier block starts one past it.
    /// </summary>
    public const int                L1400                       = 1400;
    public const int                L1401                       = 1401;
    public const int                L1402                       = 1402;
    public const int                L1403                       = 1403;
    public const int                L1404                       = 1404;
    public const int                L1405                       = 1405;
    public const int                L1406                       = 1406;


    /// <summary>
    /// L1500 through L1502, three values, again starting on the round hundred.
    /// </summary>
    public const int                L1500                       = 1500;
    public const int                L1501                       = 1501;
    public const int                L1502                       = 1502;

    /// <summary>
    /// L1602 through L1640, thirty-nine consecutive values; the block begins at 1602, so neither
    /// 1600 nor 1601 is named.
    /// </summary>
    public const int                L1602                       = 1602;
    public const int                L1603                       = 1603;
    public const int                L1604                       = 1604;
    public const int                L1605                       = 1605;
    public const int                L1606                       = 1606;
    public const int                L1607                       = 1607;
    public const int                L1608                       = 1608;
    public const int                L1609                       = 1609;
    public const int                L1610                       = 1610;
    public const int                L1611                       = 1611;
    public const int                L1612                       = 1612;
    public const int                L1613                       = 1613;
    public const int                L1614                       = 1614;
    public const int                L1615                       = 1615;
    public const int                L1616                       = 1616;
    public const int                L1617                       = 1617;
    public const int                L1618                       = 1618;
    public const int                L1619                       = 1619;
    public const int                L1620                       = 1620;
    public const int                L1621                       = 1621;
    public const int                L1622                       = 1622;
    public const int                L1623                       = 1623;
    public const int                L1624                       = 1624;
    public const int                L1625                       = 1625;
    public const int                L1626                       = 1626;
    public const int                L1627                       = 1627;
    public const int                L1628                       = 1628;
    public const int                L1629                       = 1629;
    public const int                L1630                       = 1630;
    public const int                L1631                       = 1631;
    public const int                L1632                       = 1632;
    public const int                L1633                       = 1633;
    public const int                L1634                       = 1634;
    public const int                L1635                       = 1635;
    public const int                L1636                       = 1636;
    public const int                L1637                       = 1637;
    public const int                L1638                       = 1638;
    public const int                L1639                       = 1639;
    public const int                L1640                       = 1640;

    /// <summary>
    /// L1700 through L1706, seven consecutive values.
    /// </summary>
    public const int                L1700                       = 1700;
    public const int                L1701                       = 1701;
    public const int                L1702                       = 1702;
    public const int                L1703                       = 1703;
    public const int                L1704                       = 1704;
    public const int                L1705                       = 1705;
    public const int                L1706                       = 1706;

    /// <summary>
    /// L1800 through L1817, eighteen consecutive values.
    /// </summary>
    public const int                L1800                       = 1800;
    public const int                L1801                       = 1801;
    public const int                L1802                       = 1802;
    public const int                L1803                       = 1803;
    public const int                L1804                       = 1804;
    public const int                L1805                       = 1805;
    public const int                L1806                       = 1806;
    public const int                L1807                       = 1807;
    public const int                L1808                       = 1808;
    public const int                L1809                       = 1809;
    public const int                L1810                       = 1810;
    public const int                L1811                       = 1811;
    public const int                L1812                       = 1812;
    public const int                L1813                       = 1813;
    public const int                L1814                       = 1814;
    public const int                L1815                       = 1815;
    public const int                L1816                       = 1816;
    public const int                L1817                       = 1817;

    /// <summary>
    /// L1900 through L1905, six values; the 1900s continue in the next block from L1907.
    /// </summary>
    public const int                L1900                       = 1900;
    public const int                L1901                       = 1901;
    public const int                L1902                       = 1902;
    public const int                L1903                       = 1903;
    public const int                L1904                       = 1904;
    public const int                L1905                       = 1905;

    /// <summary>
    /// L1907 through L1909, three values, giving the 1900s nine constants in all.
    /// </summary>
    public const int                L1907                       = 1907;
    public const int                L1908                       = 1908;
    public const int                L1909                       = 1909;

    /// <summary>
    /// L2000 through L2018, nineteen consecutive values.
    /// </summary>
    public const int                L2000                       = 2000;
    public const int                L2001                       = 2001;
    public const int                L2002                       = 2002;
    public const int                L2003                       = 2003;
    public const int                L2004                       = 2004;
    public const int                L2005                       = 2005;
    public const int                L2006                       = 2006;
    public const int                L2007                       = 2007;
    public const int                L2008                       = 2008;
    public const int                L2009                       = 2009;
    public const int                L2010                       = 2010;
    public const int                L2011                       = 2011;
    public const int                L2012                       = 2012;
    public const int                L2013                       = 2013;
    public const int                L2014                       = 2014;
    public const int                L2015                       = 2015;
    public const int                L2016                       = 2016;
    public const int                L2017                       = 2017;
    public const int                L2018                       = 2018;

    /// <summary>
    /// L2100 through L2111, twelve consecutive values.
    /// </summary>
    public const int                L2100                       = 2100;
    public const int                L2101                       = 2101;
    public const int                L2102                       = 2102;
    public const int                L2103                       = 2103;
    public const int                L2104                       = 2104;
    public const int                L2105                       = 2105;
    public const int                L2106                       = 2106;
    public const int                L2107                       = 2107;
    public const int                L2108                       = 2108;
    public const int                L2109                       = 2109;
    public const int                L2110                       = 2110;
    public const int                L2111                       = 2111;

    /// <summary>
    /// L2200 through L2202, three values.
    /// </summary>
    public const int                L2200                       = 2200;
    public const int                L2201                       = 2201;
    public const int                L2202                       = 2202;

    /// <summary>
    /// L2300 and L2301, two values.
    /// </summary>
    public const int                L2300                       = 2300;
    public const int                L2301                       = 2301;

    /// <summary>
    /// L2400 and L2401, two values.
    /// </summary>
    public const int                L2400                       = 2400;
    public const int                L2401                       = 2401;

    /// <summary>
    /// L2500 through L2518, nineteen consecutive values.
    /// </summary>
    public const int                L2500                       = 2500;
    public const int                L2501                       = 2501;
    public const int                L2502                       = 2502;
    public const int                L2503                       = 2503;
    public const int                L2504                       = 2504;
    public const int                L2505                       = 2505;
    public const int                L2506                       = 2506;
    public const int                L2507                       = 2507;
    public const int                L2508                       = 2508;
    public const int                L2509                       = 2509;
    public const int                L2510                       = 2510;
    public const int                L2511                       = 2511;
    public const int                L2512                       = 2512;
    public const int                L2513                       = 2513;
    public const int                L2514                       = 2514;
    public const int                L2515                       = 2515;
    public const int                L2516                       = 2516;
    public const int                L2517                       = 2517;
    public const int                L2518                       = 2518;

    /// <summary>
    /// L2600 through L2624, twenty-five consecutive values.
    /// </summary>
    public const int                L2600                       = 2600;
    public const int                L2601                       = 2601;
    public const int                L2602                       = 2602;
    public const int                L2603                       = 2603;
    public const int                L2604                       = 2604;
    public const int                L2605                       = 2605;
    public const int                L2606                       = 2606;
    public const int                L2607                       = 2607;
    public const int                L2608                       = 2608;
    public const int                L2609                       = 2609;
    public const int                L2610                       = 2610;
    public const int                L2611                       = 2611;
    public const int                L2612                       = 2612;
    public const int                L2613                       = 2613;
    public const int                L2614                       = 2614;
    public const int                L2615                       = 2615;
    public const int                L2616                       = 2616;
    public const int                L2617                       = 2617;
    public const int                L2618                       = 2618;
    public const int                L2619                       = 2619;
    public const int                L2620                       = 2620;
    public const int                L2621                       = 2621;
    public const int                L2622                       = 2622;
    public const int                L2623                       = 2623;
    public const int                L2624                       = 2624;

    /// <summary>
    /// L2700 stands alone; after it, the values jump to 3000.
    /// </summary>
    public const int                L2700                       = 2700;

    /// <summary>
    /// L3000 through L3025, twenty-six consecutive values.
    /// </summary>
    public const int                L3000                       = 3000;
    public const int                L3001                       = 3001;
    public const int                L3002                       = 3002;
    public const int                L3003                       = 3003;
    public const int                L3004                       = 3004;
    public const int                L3005                       = 3005;
    public const int                L3006                       = 3006;
    public const int                L3007                       = 3007;
    public const int                L3008                       = 3008;
    public const int                L3009                       = 3009;
    public const int                L3010                       = 3010;
    public const int                L3011                       = 3011;
    public const int                L3012                       = 3012;
    public const int                L3013                       = 3013;
    public const int                L3014                       = 3014;
    public const int                L3015                       = 3015;
    public const int                L3016                       = 3016;
    public const int                L3017                       = 3017;
    public const int                L3018                       = 3018;
    public const int                L3019                       = 3019;
    public const int                L3020                       = 3020;
    public const int                L3021                       = 3021;
    public const int                L3022                       = 3022;
    public const int                L3023                       = 3023;
    public const int                L3024                       = 3024;
    public const int                L3025                       = 3025;

    /// <summary>
    /// L3100 through L3125, twenty-six consecutive values, the same span as the 3000 block.
    /// </summary>
    public const int                L3100                       = 3100;
    public const int                L3101                       = 3101;
    public const int                L3102                       = 3102;
    public const int                L3103                       = 3103;
    public const int                L3104                       = 3104;
    public const int                L3105                       = 3105;
    public const int                L3106                       = 3106;
    public const int                L3107                       = 3107;
    public const int                L3108                       = 3108;
    public const int                L3109                       = 3109;
    public const int                L3110                       = 3110;
    public const int                L3111                       = 3111;
    public const int                L3112                       = 3112;
    public const int                L3113                       = 3113;
    public const int                L3114                       = 3114;
    public const int                L3115                       = 3115;
    public const int                L3116                       = 3116;
    public const int                L3117                       = 3117;
    public const int                L3118                       = 3118;
    public const int                L3119                       = 3119;
    public const int                L3120                       = 3120;
    public const int                L3121                       = 3121;
    public const int                L3122                       = 3122;
    public const int                L3123                       = 3123;
    public const int                L3124                       = 3124;
    public const int                L3125                       = 3125;

    /// <summary>
    /// L3200 through L3210, eleven consecutive values.
    /// </summary>
    public const int                L3200                       = 3200;
    public const int                L3201                       = 3201;
    public const int                L3202                       = 3202;
    public const int                L3203                       = 3203;
    public const int                L3204                       = 3204;
    public const int                L3205                       = 3205;
    public const int                L3206                       = 3206;
    public const int                L3207                       = 3207;
    public const int                L3208                       = 3208;
    public const int                L3209                       = 3209;
    public const int                L3210                       = 3210;

    /// <summary>
    /// L3300 through L3326, twenty-seven consecutive values; the next constant is L5001, so no
    /// value from 3327 to 5000 has a name here.
    /// </summary>
    public const int                L3300                       = 3300;
    public const int                L3301                       = 3301;
    public const int                L3302                       = 3302;
    public const int                L3303                       = 3303;
    public const int                L3304                       = 3304;
    public const int                L3305                       = 3305;
    public const int                L3306                       = 3306;
    public const int                L3307                       = 3307;
    public const int                L3308                       = 3308;
    public const int                L3309                       = 3309;
    public const int                L3310                       = 3310;
    public const int                L3311                       = 3311;
    public const int                L3312                       = 3312;
    public const int                L3313                       = 3313;
    public const int                L3314                       = 3314;
    public const int                L3315                       = 3315;
    public const int                L3316                       = 3316;
    public const int                L3317                       = 3317;
    public const int                L3318                       = 3318;
    public const int                L3319                       = 3319;
    public const int                L3320                       = 3320;
    public const int                L3321                       = 3321;
    public const int                L3322                       = 3322;
    public const int                L3323                       = 3323;
    public const int                L3324                       = 3324;
    public const int                L3325                       = 3325;
    public const int                L3326                       = 3326;

    /// <summary>
    /// L5001 through L5005, five consecutive values; like the early blocks, this one begins one
    /// past the round number.
    /// </summary>
    public const int                L5001                       = 5001;
    public const int                L5002                       = 5002;
    public const int                L5003                       = 5003;
    public const int                L5004                       = 5004;
    public const int                L5005                       = 5005;

    /// <summary>
    /// Thirteen constants: L5100 and L5101, then L5111 through L5121, so values 5102 to 5110 are
    /// not named.
    /// </summary>
    public const int 				L5100						= 5100;
    public const int                L5101                       = 5101;
    public const int                L5111                       = 5111;
    public const int                L5112                       = 5112;
    public const int                L5113                       = 5113;
    public const int                L5114                       = 5114;
	public const int 				L5115						= 5115;
	public const int 				L5116						= 5116;
	public const int 				L5117						= 5117;
	public const int 				L5118						= 5118;
	public const int 				L5119						= 5119;
	public const int 				L5120						= 5120;
	public const int 				L5121						= 5121;

	/// <summary>
	/// L5200 through L5204, five consecutive values.
	/// </summary>
	public const int				L5200						= 5200;
	public const int				L5201						= 5201;
	public const int				L5202						= 5202;
	public const int				L5203						= 5203;
	public const int				L5204						= 5204;
	
	/// <summary>
	/// L5300 and L5301, two values.
	/// </summary>
	public const int				L5300						= 5300;
	public const int				L5301						= 5301;
	
	/// <summary>
	/// L5400 through L5404, five consecutive values.
	/// </summary>
	public const int				L5400						= 5400;
	public const int				L5401						= 5401;
	public const int				L5402						= 5402;
	public const int				L5403						= 5403;
	public const int				L5404						= 5404;

    /// <summary>
    /// L5501 is the only constant in the 5500s.
    /// </summary>
    public const int                L5501                       = 5501;

	/// <summary>
	/// Ten constants in two runs of five: L5601 through L5605, then L5609 through L5613.
	/// </summary>
	public const int				L5601						= 5601;
	public const int				L5602						= 5602;
	public const int				L5603						= 5603;
	public const int				L5604						= 5604;
	public const int				L5605						= 5605;
	public const int				L5609						= 5609;
	public const int				L5610						= 5610;
	public const int				L5611						= 5611;
	public const int				L5612						= 5612;
	public const int				L5613						= 5613;
	
	/// <summary>
	/// L5700 through L5706, seven consecutive values.
	/// </summary>
	public const int				L5700						= 5700;
	public const int				L5701						= 5701;
	public const int				L5702						= 5702;
	public const int				L5703						= 5703;
	public const int				L5704						= 5704;
	public const int				L5705						= 5705;
	public const int				L5706						= 5706;
	
	/// <summary>
	/// Sixty constants: L5800, L5801 and L5803, then L5812 through L5868 unbroken. Look values up
	/// by name here rather than by offset from the block start.
	/// </summary>
	public const int				L5800						= 5800;
	public const int				L5801						= 5801;
	public const int				L5803						= 5803;
	public const int				L5812						= 5812;
	public const int				L5813						= 5813;
	public const int				L5814						= 5814;
	public const int				L5815						= 5815;
	public const int				L5816						= 5816;
	public const int				L5817						= 5817;
	public const int				L5818						= 5818;
	public const int				L5819						= 5819;
	public const int				L5820						= 5820;
	public const int				L5821						= 5821;
	public const int				L5822						= 5822;
	public const int				L5823						= 5823;
	public const int				L5824						= 5824;
	public const int				L5825						= 5825;
	public const int				L5826						= 5826;
	public const int				L5827						= 5827;
	public const int				L5828						= 5828;
	public const int				L5829						= 5829;
	public const int				L5830						= 5830;
	public const int				L5831						= 5831;
	public const int				L5832						= 5832;
	public const int				L5833						= 5833;
	public const int				L5834						= 5834;
	public const int				L5835						= 5835;
	public const int				L5836						= 5836;
	public const int				L5837						= 5837;
	public const int				L5838						= 5838;
	public const int				L5839						= 5839;
	public const int				L5840						= 5840;
	public const int				L5841						= 5841;
	public const int				L5842						= 5842;
	public const int				L5843						= 5843;
	public const int				L5844						= 5844;
	public const int				L5845						= 5845;
	public const int				L5846						= 5846;
	public const int				L5847						= 5847;
	public const int				L5848						= 5848;
	public const int				L5849						= 5849;
	public const int				L5850						= 5850;
	public const int				L5851						= 5851;
	public const int				L5852						= 5852;
	public const int				L5853						= 5853;
	public const int				L5854						= 5854;
	public const int				L5855						= 5855;
	public const int				L5856						= 5856;
	public const int				L5857						= 5857;
	public const int				L5858						= 5858;
	public const int				L5859						= 5859;
	public const int				L5860						= 5860;
	public const int				L5861						= 5861;
	public const int				L5862						= 5862;
	public const int				L5863						= 5863;
	public const int				L5864						= 5864;
	public const int				L5865						= 5865;
	public const int				L5866						= 5866;
	public const int				L5867						= 5867;
	public const int				L5868						= 5868;
	
	
	/// <summary>
	/// L5871 through L5880, ten consecutive values; with the previous block, the 5800s hold seventy
	/// constants.
	/// </summary>
	public const int				L5871						= 5871;
	public const int				L5872						= 5872;
	public const int				L5873						= 5873;
	public const int				L5874						= 5874;
	public const int				L5875						= 5875;
	public const int				L5876						= 5876;
	public const int				L5877						= 5877;
	public const int				L5878						= 5878;
	public const int				L5879						= 5879;
	public const int				L5880						= 5880;
	
	/// <summary>
	/// L5900 through L5913, fourteen consecutive values.
	/// </summary>
	public const int				L5900						= 5900;
	public const int				L5901						= 5901;
	public const int				L5902						= 5902;
	public const int				L5903						= 5903;
	public const int				L5904						= 5904;
	public const int				L5905						= 5905;
	public const int				L5906						= 5906;
	public const int				L5907						= 5907;
	public const int				L5908						= 5908;
	public const int				L5909						= 5909;
	public const int				L5910						= 5910;
	public const int				L5911						= 5911;
	public const int				L5912						= 5912;
    public const int                L5913                       = 5913;

    /// <summary>
    /// L6000 through L6051, fifty-two consecutive values; L6051 is the highest value in the struct.
    /// </summary>
    public const int                L6000                       = 6000;
    public const int                L6001                       = 6001;
    public const int                L6002                       = 6002;
    public const int                L6003                       = 6003;
    public const int                L6004                       = 6004;
    public const int                L6005                       = 6005;
    public const int                L6006                       = 6006;
    public const int                L6007                       = 6007;
    public const int                L6008                       = 6008;
    public const int                L6009                       = 6009;
    public const int                L6010                       = 6010;
    public const int                L6011                       = 6011;
    public const int                L6012                       = 6012;
    public const int                L6013                       = 6013;
    public const int                L6014                       = 6014;
    public const int                L6015                       = 6015;
    public const int                L6016                       = 6016;
    public const int                L6017                       = 6017;
    public const int                L6018                       = 6018;
    public const int                L6019                       = 6019;
    public const int                L6020                       = 6020;
    public const int                L6021                       = 6021;
    public const int                L6022                       = 6022;
    public const int                L6023                       = 6023;
    public const int                L6024                       = 6024;
    public const int                L6025                       = 6025;
    public const int                L6026                       = 6026;
    public const int                L6027                       = 6027;
    public const int                L6028                       = 6028;
    public const int                L6029                       = 6029;
    public const int                L6030                       = 6030;
    public const int                L6031                       = 6031;
    public const int                L6032                       = 6032;
    public const int                L6033                       = 6033;
    public const int                L6034                       = 6034;
    public const int                L6035                       = 6035;
    public const int                L6036                       = 6036;
    public const int                L6037                       = 6037;
    public const int                L6038                       = 6038;
    public const int                L6039                       = 6039;
    public const int                L6040                       = 6040;
    public const int                L6041                       = 6041;
    public const int                L6042                       = 6042;
    public const int                L6043                       = 6043;
    public const int                L6044                       = 6044;
    public const int                L6045                       = 6045;
    public const int                L6046                       = 6046;
    public const int                L6047                       = 6047;
    public const int                L6048                       = 6048;
    public const int                L6049                       = 6049;
    public const int                L6050                       = 6050;
    public const int                L6051                       = 6051;
}
