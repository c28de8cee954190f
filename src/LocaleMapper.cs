/*
 * Holds the symbol tables the chart and its legend read through one shared instance. Each symbol
 * lookup first turns the caller's code into a symbol-set key through localemapping, using the
 * entry for 44826 when the code is unknown. It then reads, per test type, the marker, the curve
 * style and whether the right ear copies that style. The chart passes its RegionCode as that code:
 * it calls LookupActualMarkerForLocale for each marker and LookupDrawCurveForLocale once per
 * joined curve. Legend texts are looked up by test type alone.
 */
using System.Collections.Generic;

namespace AudiogramChartControl
{
    internal class LocaleMapper
    {
        /// <summary>
        /// Maps a symbol-set key to the marker and curve style of each test type; only the key
        /// 44826 is defined. Entries made with true as the third argument set
        /// ForcedRightCurveLineSame. Entries made with false, or with the two-argument constructor,
        /// leave the right ear to the chart's solid-line default. A test type with no entry here,
        /// such as a speech test, gets DefaultMarker and no curve. The DrawCurve values of the
        /// three Masking_ entries are not read by LookupDrawCurveForLocale, which reads
        /// THR_Masking's instead, but their markers are still used.
        /// </summary>
        private readonly Dictionary<int, Dictionary<TestType, CurveCurveMarkerInfo>> audiogramsymbols = new Dictionary<int, Dictionary<TestType, CurveCurveMarkerInfo>>
        {
            {
                // uk/ce    -- | country code | on |
                44826,  new Dictionary<TestType, CurveCurveMarkerInfo>
                            {
                                {
                                 TestType.THR,       new CurveCurveMarkerInfo(CurveMarkers.Circum, CurveType.Line, true)
                                },
                                {
                                 TestType.THR_Masked,       new CurveCurveMarkerInfo(CurveMarkers.Triangel, CurveType.Specs, true)
                                },
                                {
                                 TestType.THR_Ipsi,       new CurveCurveMarkerInfo(CurveMarkers.Archis, CurveType.Interrupted, true)
                                },
                                {
                                 TestType.THR_Contra,       new CurveCurveMarkerInfo(CurveMarkers.Brestw,CurveType.Interrupted, true)
                                },
                                {
                                 TestType.IPI,       new CurveCurveMarkerInfo(CurveMarkers.NoResp, CurveType.Specs)
                                },
                                {
                                 TestType.BMLD_OSN90,       new CurveCurveMarkerInfo(CurveMarkers.CircumS, CurveType.Specs)
                                },
                                {
                                 TestType.BMLD_SNO90,       new CurveCurveMarkerInfo(CurveMarkers.RectS, CurveType.Specs)
                                },
                                {
                                 TestType.BMLD_SNO500H,       new CurveCurveMarkerInfo(CurveMarkers.CrossDS, CurveType.Specs)
                                },
                                {
                                 TestType.THR_SFP,       new CurveCurveMarkerInfo(CurveMarkers.CircumFree, CurveType.Free)
                                },
                                {
                                 TestType.THR_Ipsi_SFP,       new CurveCurveMarkerInfo(CurveMarkers.ArchisFree, CurveType.Free)
                                },
                                {
                                 TestType.THR_Contra_SFP,       new CurveCurveMarkerInfo(CurveMarkers.BrestwFree, CurveType.Free)
                                },
                                {
                                 TestType.THR_Masking,       new CurveCurveMarkerInfo(CurveMarkers.Triangel, CurveType.Interrupted)
                                },
                                {
                                 TestType.Masking_Continuum,       new CurveCurveMarkerInfo(CurveMarkers.Triangel, CurveType.Interrupted)
                                },
                                {
                                 TestType.Masking_Speech,       new CurveCurveMarkerInfo(CurveMarkers.Triangel, CurveType.Interrupted)
                                },
                                {
                                 TestType.Masking_Narrow,       new CurveCurveMarkerInfo(CurveMarkers.Triangel, CurveType.Interrupted)
                                },
                                {
                                 TestType.UCL_L,       new CurveCurveMarkerInfo(CurveMarkers.Sign1, CurveType.Line, false)
                                },
                                {
                                 TestType.UCL_R,       new CurveCurveMarkerInfo(CurveMarkers.Sign2, CurveType.Line, false)
                                },
                                {
                                 TestType.OBLUrban12,       new CurveCurveMarkerInfo(CurveMarkers.DefaultMarker, CurveType.Interrupted)
                                }
                            }
                        }
                };
        /// <summary>
        /// Maps a caller's code to a symbol-set key. Both codes map to 44826, the one set in
        /// audiogramsymbols.
        /// </summary>
        private readonly Dictionary<int, int> localemapping = new Dictionary<int, int>{
            { 64526, 44826},
            { 44826, 44826}
        };
        /// <summary>
        /// Kept once created, so every caller shares the same tables.
        /// </summary>
        private static LocaleMapper instance;
        /// <summary>
        /// Maps each test type to a TestTypeText that holds one legend string per language field.
        /// LookupActualLegendTextForLocale returns the whole object without using its lcid, so
        /// picking the language is left to whoever reads the object. Only THR, UCL_L and UCL_R set
        /// OTHER; the remaining entries leave it unset. A test type absent here, for example a
        /// speech test, makes the lookup return null.
        /// </summary>
        private readonly Dictionary<TestType, TestTypeText> legendTexts = new Dictionary<TestType, TestTypeText>{
            {
                TestType.THR, new TestTypeText
                                    {
                                        NL = "Toon,AC",
                                        EN = "Tones,AC",
                                        ES = "Tono,AC",
                                        DA = "Tone,AC",
                                        DE = "Tonschwelle,LL",
                                        FI = "AC Hearing Thresholds",
                                        IT = "Toni",
                                        NO = "Toner,AC",
                                        PT = "Som,AC",
                                        RU = "Тоны,AC",
                                        SV = "Ton,AC",
                                        UK = "Вушна провідністи",
                                        CA = "Tons,AC",
                                        EL = "Ήχοι,AC",
                                        TR = "Sese,AC",
                                        PL = "Dźwięki,AC",
                                        HU = "Hang,AC",
                                        AR = "الصوت منفصل عبر السماعة",
                                        LT = "Tonai, AC",
                                        LV = "Tonis, AC",
                                        JA = "気導音",
                                        ZH = "空气传导声",
                                        ZHTW = "空氣傳導聲",
                                        VLAAMS = "Tonen,AC",
                                        OTHER = "Toon,AC"
                                     
                                    }
            },
            {
                TestType.THR_Masked, new TestTypeText
                                    {
                                        NL = "Toon,AC(G),GM",
                                        EN = "Tone,AC(M),MM",
                                        ES = "Tono,AC(E),ME",
                                        DA = "Tone,AC(M),BM",
                                        DE = "Tonschwelle(MD),LL (GM)",
                                        FI = "AC Maskingat thresholds",
                                        IT = "Toni,AC(M),MM",
                                        NO = "Tone,AC(M),BM",
                                        PT = "Som,AC (M),MM",
                                        RU = "Тоны,AC(M),MM",
                                        SV = "Ton,AC(M),MM",
                                        UK = "Вушна провідністи(М)",
                                        CA = "Tone,AC(M),MM",
                                        EL = "Ήχος,AC(M),MM",
                                        TR = "Frekans,AC(M),MM",
                                        PL = "Dźwięk,AC(M),MM",
                                        HU = "Hang,AC(M),MM",
                                        AR = "Tone,AC(M),MM",
                                        LT = "Tonai,AC(M),MM",
                                        LV = "Tonis,AC(M),MM",
                                        JA = "気導音、マスキング",
                                        ZH = "空气传导掩蔽声",
                                        ZHTW = "空氣傳導掩蔽聲",
                                        VLAAMS = "Tonen,AC(G),GM"
                                    }
            },
            {
                TestType.THR_Ipsi, new TestTypeText
                                    {
                                        NL = "Toon,ipsi",
                                        EN = "Tone,ipsi",
                                        ES = "Tono,ipsi",
                                        DA = "Tone,ipsi",
                                        DE = "Tonschwelle,ipsi",
                                        FI = "Ipsilateral thresholds",
                                        IT = "Toni,ipsi",
                                        NO = "Tone,ipsi",
                                        PT = "Som,ipsi",
                                        RU = "Тоны,ipsi",
                                        SV = "Ton,ipsi",
                                        UK = "Вушна провідністи",
                                        CA = "Tone,ipsi",
                                        EL = "Ήχος,ipsi",
                                        TR = "Frekans,ipsi",
                                        PL = "Dźwięk,ipsi",
                                        HU = "Hang,ipsi",
                                        AR = "Tone,ipsi",
                                        LT = "Tonai,ipsi",
                                        LV = "Tonis,ipsi",
                                        JA = "気導音、同側",
                                        ZH = "空气传导同侧",
                                        ZHTW = "空氣傳導同側",
                                        VLAAMS = "Toon,ipsi"
                                    }
            },
            {
                TestType.THR_Contra, new TestTypeText
                                    {
                                        NL = "Toon,contra",
                                        EN = "Tone,contra",
                                        ES = "Tono,contra",
                                        DA = "Tone,contra",
                                        DE = "Tonschwelle,contra",
                                        FI = "Contralateral thresholds",
                                        IT = "Toni,contra",
                                        NO = "Tone,contra",
                                        PT = "Som,contra",
                                        RU = "Тоны,contra",
                                        SV = "Ton,contra",
                                        UK = "Вушна провідністи",
                                        CA = "Tone,contra",
                                        EL = "Ήχος,contra",
                                        TR = "Frekans,contra",
                                        PL = "Dźwięk,contra",
                                        HU = "Hang,contra",
                                        AR = "Tone,contra",
                                        LT = "Tonai,contra",
                                        LV = "Tonis,contra",
                                        JA = "気導音、対側",
                                        ZH = "空气传导对侧",
                                        ZHTW = "空氣傳導對側",
                                        VLAAMS = "Toon,contra"
                                    }
            },
            {
                TestType.IPI, new TestTypeText
                                    {
                                        NL = "Toon,WSR",
                                        EN = "Tone,SAT",
                                        ES = "Tono,SAT",
                                        DA = "Tone,SAT",
                                         DE = "Tonschwelle,KHA",
                                        FI = "AC Threshold Loudness",
                                        IT = "Toni,Ivry",
                                        NO = "Tone,SAT",
                                        PT = "Som,SAT",
                                        RU = "Тоны,SAT",
                                        SV = "Ton,SAT",
                                        UK = "Тони,MEC",
                                        CA = "Tone,SAT",
                                        EL = "Ήχοι,SAT",
                                        TR = "Frekans,SAT",
                                        PL = "Dźwięki,SAT",
                                        HU = "Hang,SAT",
                                        AR = "Tone,SAT",
                                        LT = "Tonai,SAT",
                                        LV = "Tonis,SAT",
                                        JA = "気導音、SAT",
                                        ZH = "空气传导SAT",
                                        ZHTW = "空氣傳導SAT",
                                        VLAAMS = "Toon,WSR"
                                    }
            },
            {
                TestType.BMLD_OSN90, new TestTypeText
                                    {
                                        NL = "Toon,OS",
                                        EN = "Tone,BMLE",
                                        ES = "Tono,BMLED",
                                        DA = "Tone,BMLE",
                                        DE = "Tonschwelle,BMLE",
                                        FI = "BMLD, RNNOS",
                                        IT = "Toni,BMLE",
                                        NO = "Tone,BMLE",
                                        PT = "Som,BMLE",
                                        RU = "Тоны,BMLE",
                                        SV = "Ton,BMLE",
                                        UK = "Вушна провідністи",
                                        CA = "Tone,BMLE",
                                        EL = "Ήχος,BMLE",
                                        TR = "Frekans,BMLE",
                                        PL = "Dźwięk,BMLE",
                                        HU = "Hang,BMLE",
                                        AR = "Tone,BMLE",
                                        LT = "Tonai,BMLE",
                                        LV = "Tonis,BMLE",
                                        JA = "気導音、NoSo",
                                        ZH = "空气传导NoSo",
                                        ZHTW = "空氣傳導NoSo",
                                        VLAAMS = "Toon,OS"
                                    }
            },
            {
                TestType.BMLD_SNO90, new TestTypeText
                                    {
                                        NL = "Toon,NO",
                                        EN = "Tone,BMLD",
                                        ES = "Tono,BMLD",
                                        DA = "Tone,BMLD",
                                        DE = "Tonschwelle,BMLD",
                                        FI = "AC BMLD, RSNO",
                                        IT = "Toni,BMLD",
                                        NO = "Tone,BMLD",
                                        PT = "Som,BMLD",
                                        RU = "Тоны,BMLD",
                                        SV = "Ton,BMLD",
                                        UK = "Вушна провідністи",
                                        CA = "Tone,BMLD",
                                        EL = "Ήχος,BMLD",
                                        TR = "Frekans,BMLD",
                                        PL = "Dźwięk,BMLD",
                                        HU = "Hang,BMLD",
                                        AR = "Tone,BMLD",
                                        LT = "Tonai,BMLD",
                                        LV = "Tonis,BMLD",
                                        JA = "気導音、SNo",
                                        ZH = "空气传导SNo",
                                        ZHTW = "空氣傳導SNo",
                                        VLAAMS = "Toon,NO"
                                    }
            },
            {
                TestType.BMLD_SNO500H, new TestTypeText
                                    {
                                        NL = "Toon,N0500",
                                        EN = "Tone,BMLD",
                                        ES = "Tono,BMLD",
                                        DA = "Tone,BMLD",
                                        DE = "Tonschwelle,LL",
                                        FI = "BMLD",
                                        IT = "Toni,BMLD(So+No)",
                                        NO = "Toner,LL",
                                        PT = "Som,ML",
                                        RU = "Тоны,BMLD",
                                        SV = "Ton,BMLD",
                                        UK = "Тони,BMLD",
                                        CA = "Tone,BMLD",
                                        EL = "Ήχος,BMLD",
                                        TR = "Frekans,BMLD",
                                        PL = "Dźwięki,BMLD",
                                        HU = "Hang,BMLD",
                                        AR = "Tone,BMLD",
                                        LT = "Tonai,BMLD",
                                        LV = "Tonis,BMLD",
                                        JA = "気導音、No500",
                                        ZH = "空气传导No500",
                                        ZHTW = "空氣傳導No500",
                                        VLAAMS = "Toon,N0500"
                                    }
            },
            {
                TestType.THR_SFP, new TestTypeText
                                    {
                                        NL = "Toon,VGV",
                                        EN = "Tone,SF",
                                        ES = "Tono,CA",
                                        DA = "Tone,FelCQ",
                                        DE = "Tonschwelle,EFFNL",
                                        FI = "Soundfield thresholds",
                                        IT = "Toni,SL",
                                        NO = "Tone,FF",
                                        PT = "Som,SL",
                                        RU = "Тоны,SF",
                                        SV = "Ton,FF",
                                        UK = "Тони, FF",
                                        CA = "Tone,SF",
                                        EL = "Ήχος,SF",
                                        TR = "Frekans,SF",
                                        PL = "Dźwięk,SF",
                                        HU = "Hang,SF",
                                        AR = "Tone,SF",
                                        LT = "Tonai,SF",
                                        LV = "Tonis,SF",
                                        JA = "気導音、自由音場",
                                        ZH = "声场传导",
                                        ZHTW = "聲場傳導",
                                        VLAAMS = "Tonen,FF"
                                    }
            },
            {
                TestType.THR_Ipsi_SFP, new TestTypeText
                                    {
                                        NL = "Toon,ipsi,VGV",
                                        EN = "Tone,ipsi,SF",
                                        ES = "Tono,Ipsi,CA",
                                        DA = "Tone,FRIfri",
                                        DE = "Tonschwelle,EFFNLipsi",
                                        FI = "Ipsilateral SF thresholds",
                                        IT = "Toni,ipsi,SL",
                                        NO = "Tone,ipsi,FF",
                                        PT = "Som,ipsi,SL",
                                        RU = "Тоны,SF",
                                        SV = "Ton,ipsi,FF",
                                        UK = "Тони, FF",
                                        CA = "Tone,ipsi,SF" ,
                                        EL = "Ήχος,ipsi,SF",
                                        TR = "Frekans,ipsi,SF",
                                        PL = "Dźwięk,ipsi,SF",
                                        HU = "Hang,ipsi,SF",
                                        AR = "Tone,ipsi,SF",
                                        LT = "Tonai,ipsi,SF",
                                        LV = "Tonis,ipsi,SF",
                                        JA = "気導音、同側自由音場",
                                        ZH = "空气传导同侧SF",
                                        ZHTW = "空氣傳導同側SF",
                                        VLAAMS = "Tonen,ipsi,FF"
                                    }
            },
            {
                TestType.THR_Contra_SFP, new TestTypeText
                                    {
                                        NL = "Toon,contra,VGV",
                                        EN = "Tone,contra,SF",
                                        ES = "Tono,Contra,CA",
                                        DA = "Tone,Fel,contra",
                                        DE = "Tonschwelle,EFFNL,contra",
                                        FI = "Contralateral SF thresholds",
                                        IT = "Toni,contra,SL",
                                        NO = "Tone,contra,FF",
                                        PT = "Som,contra,SL",
                                        RU = "Тоны,контрл.,SF",
                                        SV = "Ton,contra,FF",
                                        UK = "Тони, контрл., FF",
                                        CA = "Tone,contra,SF",
                                        EL = "Ήχος,contra,SF",
                                        TR = "Frekans,contra,SF",
                                        PL = "Dźwięk,contra,SF",
                                        HU = "Hang,contra,SF",
                                        AR = "Tone,contra,SF",
                                        LT = "Tonai,contra,SF",
                                        LV = "Tonis,contra,SF",
                                        JA = "気導音、対側自由音場",
                                        ZH = "空气传导对侧SF",
                                        ZHTW = "空氣傳導對側SF",
                                        VLAAMS = "Tonen,contra,FF"
                                    }
            },
            {
                TestType.THR_Masking, new TestTypeText
                                    {
                                        NL = "Toon,met,maskering",
                                        EN = "Tone,with masking",
                                        ES = "Tono,con emasc.",
                                        DA = "Tone,med,støj",
                                        DE = "Tonschwelle,mit,Mask.",
                                        FI = "AC Hearing thresholds with masking",
                                        IT = "Toni,mascherati",
                                        NO = "Tone,med,støy",
                                        PT = "Som,c/ mascaramento",
                                        RU = "Тоны,с маскировкой",
                                        SV = "Ton,med,mask",
                                        UK = "Маска слухового порогу",
                                        CA = "Tons,amb emmasc.",
                                        EL = "Ήχος,AC,με,απόκρυψη",
                                        TR = "Maskeli Frekanslar",
                                        PL = "Próg słuchu na przewodnictwo powietrzne z maskowaniem",
                                        HU = "Hang,AC,maszkolt",
                                        AR = "Tone,with,masking",
                                        LT = "AC,Tonai,su,maskavimu",
                                        LV = "Tonis, AC, ar maskēšanu",
                                        JA = "気導音、マスキング",
                                        ZH = "空气传导掩蔽声",
                                        ZHTW = "空氣傳導掩蔽聲",
                                        VLAAMS = "Toon,met,maskering"
                                    }
            },
            {
                TestType.Masking_Continuum, new TestTypeText
                                    {
                                        NL = "Breedband,ruis",
                                        EN = "Broadband,noise",
                                        ES = "Ruido,de,banda,ancha",
                                        DA = "Bredbåndsstøj",
                                        DE = "Breitband,Mask.",
                                        FI = "Broadband noise",
                                        IT = "BBN",
                                        NO = "Bredbåndstøy",
                                        PT = "BBN",
                                        RU = "Широкополосный,шум",
                                        SV = "Brusband",
                                        UK = "Широкосмужний,шум",
                                        CA = "Soroll,de,banda,ampla",
                                        EL = "Ευρυζωνικού,θορύβου",
                                        TR = "Geniş,Bantlı,Gürültü",
                                        PL = "Szumy o szerokim paśmie",
                                        HU = "Szélessávú,zaj",
                                        AR = "Broadband,noise",
                                        LT = "Triukšmas,plačiajuosčiame,rėžyje",
                                        LV = "Platjoslas,troksnis",
                                        JA = "広帯域",
                                        ZH = "宽带噪声",
                                        ZHTW = "寬頻噪音",
                                        VLAAMS = "Breedband,ruis"
                                    }
            },
            {
                TestType.Masking_Speech, new TestTypeText
                                    {
                                        NL = "Spraakmaskering",
                                        EN = "Speech,noise",
                                        ES = "Ruido,de,voz",
                                        DA = "Tale,støj",
                                        DE = "Sprache,Mask.",
                                        FI = "Speech noise",
                                        IT = "Camp.,fonemico",
                                        NO = "Tale,støy",
                                        PT = "Ruído,de,fala",
                                        RU = "Речевой,шум",
                                        SV = "Talmask",
                                        UK = "Mовний,шум",
                                        CA = "Soroll,de,parla",
                                        EL = "Θορύβου,Φωνής",
                                        TR = "Konuşma,Gürültüsü",
                                        PL = "Mowa",
                                        HU = "Beszédzaj",
                                        AR = "Speech,noise",
                                        LT = "Kalbos,triukšmas",
                                        LV = "Runas,troksnis",
                                        JA = "会話雑音",
                                        ZH = "语言噪声",
                                        ZHTW = "語音噪音",
                                        VLAAMS = "Spraakmaskering"
                                    }
            },
            {
                TestType.Masking_Narrow, new TestTypeText
                                    {
                                        NL = "Smalband,ruis",
                                        EN = "Narrowband,noise",
                                        ES = "Ruido,de,banda,estrecha",
                                        DA = "Smalbåndsstøj",
                                        DE = "Smalband,Mask.",
                                        FI = "Narrowband noise",
                                        IT = "TES",
                                        NO = "Smalbåndstøy",
                                        PT = "TES",
                                        RU = "Узкополосный,шум",
                                        SV = "Smalbandsmask",
                                        UK = "Вузькосмужний,шум",
                                        CA = "Soroll,de,banda,estreta",
                                        EL = "Στενοζωνικού,θορύβου",
                                        TR = "Dar,bantlı,gürültü",
                                        PL = "Szumy o wąskim paśmie",
                                        HU = "Szűrt,zaj",
                                        AR = "Narrowband,noise",
                                        LT = "Triukšmas,siaurajuosčiame,rėžyje",
                                        LV = "Šaurjoslas,troksnis",
                                        JA = "狭帯域",
                                        ZH = "窄带噪声",
                                        ZHTW = "窄頻噪音",
                                        VLAAMS = "Smalband,ruis"
                                    }
            },
            {
                TestType.UCL_L, new TestTypeText
                                    {
                                        NL = "Links",
                                        EN = "Left",
                                        ES = "Izquierdo",
                                        DA = "Venstre",
                                        DE = "Links",
                                        FI = "Left ear",
                                        IT = "Sin",
                                        NO = "Venstre",
                                        PT = "Esquerda",
                                        RU = "Левый",
                                        SV = "Vänster",
                                        UK = "Лівий",
                                        CA = "Esquerra",
                                        EL = "Αριστερό",
                                        TR = "Sol kulak",
                                        PL = "Lewa",
                                        HU = "Bal",
                                        AR = "Left",
                                        LT = "Kairysis",
                                        LV = "Kreisais",
                                        JA = "左耳",
                                        ZH = "左耳",
                                        ZHTW = "左耳",
                                        VLAAMS = "Links",
                                        OTHER = "Left"
                                    }
            },
            {
                TestType.UCL_R, new TestTypeText
                                    {
                                        NL = "Rechts",
                                        EN = "Right",
                                        ES = "Derecho",
                                        DA = "Højre",
                                        DE = "Rechts",
                                        FI = "Right ear",
                                        IT = "Des",
                                        NO = "Høyre",
                                        PT = "Direita",
                                        RU = "Правый",
                                        SV = "Höger",
                                        UK = "Правий",
                                        CA = "Dret",
                                        EL = "Δεξί",
                                        TR = "Sağ kulak",
                                        PL = "Prawa",
                                        HU = "Jobb",
                                        AR = "Right",
                                        LT = "Dešinis",
                                        LV = "Labais",
                                        JA = "右耳",
                                        ZH = "右耳",
                                        ZHTW = "右耳",
                                        VLAAMS = "Rechts",
                                        OTHER = "Rigt"
                                    }
            },
            {
                TestType.OBLUrban12, new TestTypeText
                                    {
                                        NL = "Galm,2,",
                                        EN = "Echo,2",
                                        ES = "Eco,2",
                                        DA = "Efterklang,2",
                                        DE = "Galm,2,",
                                        FI = "Echo,2",
                                        IT = "Eco,2",
                                        NO = "Galm,2",
                                        PT = "Eco,2",
                                        RU = "Эхо,2-е",
                                        SV = "Ekoverkan,2",
                                        UK = "Відгук,2",
                                        CA = "Eco,2",
                                        EL = "Ηχώ,2nd",
                                        TR = "Eko,2",
                                        PL = "Echo,2",
                                        HU = "Visszhang,2",
                                        AR = "Echo,2",
                                        LT = "Weber's,2",
                                        LV = "Weber,2",
                                        JA = "Echo,2",
                                        ZH = "回声,2",
                                        ZHTW = "回聲,2",
                                        VLAAMS = "Galm,2"
                                    }
            }
        };

        /// <summary>
        /// Built on first read; later reads return the same object, so the tables are created at
        /// most once per instance field.
        /// </summary>
        internal static LocaleMapper Instance
        {
            get
            {
                return instance ?? (instance = new LocaleMapper());
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain the mapper.
        /// </summary>
        private LocaleMapper()
        {
        }

        /// <summary>
        /// Returns true when the symbol set for lcid has an entry for tt. It applies no remapping
        /// of the masking types, so Masking_Speech is true through its own entry, while a speech
        /// type such as SpeechDL, which has no entry, is false.
        /// </summary>
        internal bool IsTestDefinedForLocale(TestType tt, int lcid)
        {
            int IX;
            // Known codes map through localemapping; any other code, 0 included, falls back to the
            // entry for 44826.
            if (localemapping.ContainsKey(lcid))
            {
                IX = localemapping[lcid];
            }
            else
            {
                IX = localemapping[44826];
            }

            // Short-circuiting makes a missing symbol set give false rather than an exception.
            return audiogramsymbols.ContainsKey(IX) && audiogramsymbols[IX].ContainsKey(tt);
        }

        /// <summary>
        /// Returns the marker the symbol set gives tt. The chart only calls this for points whose
        /// parsed marker is not NoResp.
        /// </summary>
        internal CurveMarkers LookupActualMarkerForLocale(TestType tt, int lcid)
        {
            int IX;
            if (localemapping.ContainsKey(lcid))
            {
                IX = localemapping[lcid];
            }
            else
            {
                // Same fallback as in the other lookups, so all three methods agree on the symbol
                // set for any code.
                IX = localemapping[44826];
            }

            // If the mapped key had no symbol set, an AudiogramChartControlException would be
            // thrown below; the chart's Refresh catches it and shows its message in place of the
            // chart.
            Dictionary<TestType, CurveCurveMarkerInfo> sym;

            // is the locale map code present?
            if (!audiogramsymbols.ContainsKey(IX))
                throw new AudiogramChartControlException(AudiogramChartControlException.LOC_MAP_NOT_FOUND, "no locale mapping for code " + IX.ToString());

            // is the localization map defining information about the requested testtype
            if (!audiogramsymbols.TryGetValue(IX, out sym))
                throw new AudiogramChartControlException(AudiogramChartControlException.TESTTYPE_NOT_FOUND_IN_LOC_MAP, tt.ToString());

            // the requested testtype is not defined in the localization
            CurveCurveMarkerInfo mymarker;
            // A test type without an entry gets DefaultMarker, which CreateMarker draws as a plus
            // sign, rather than an exception.
            if (!sym.TryGetValue(tt, out mymarker))
                return CurveMarkers.DefaultMarker;

            // Examples: THR gives Circum, THR_Masked gives Triangel, UCL_L gives Sign1 and UCL_R
            // gives Sign2.
            return mymarker.marker;

        }

        /// <summary>
        /// Returns the curve style that joins the points of tt, and through
        /// ForcedRightPointCurveType the style the right ear must use. When that out value is null,
        /// the chart draws the right ear as a solid line, whatever this method returns.
        /// </summary>
        internal CurveType LookupDrawCurveForLocale(TestType tt, int lcid, out CurveType? ForcedRightPointCurveType)
        {
            // Set to null first, so every return below, including the Specs fallback, leaves no
            // forced style unless an entry asks for one.
            ForcedRightPointCurveType = null;

            int IX;
            if (localemapping.ContainsKey(lcid))
            {
                IX = localemapping[lcid];
            }
            else
            {
                // Unknown codes use the 44826 set here too.
                IX = localemapping[44826];
            }

            Dictionary<TestType, CurveCurveMarkerInfo> sym;

            // is the locale map code present?
            if (!audiogramsymbols.ContainsKey(IX))
                throw new AudiogramChartControlException(AudiogramChartControlException.LOC_MAP_NOT_FOUND, "no locale mapping for code " + IX.ToString());

            // is the localization map defining information about the requested testtype
            if (!audiogramsymbols.TryGetValue(IX, out sym))
                throw new AudiogramChartControlException(AudiogramChartControlException.TESTTYPE_NOT_FOUND_IN_LOC_MAP, tt.ToString());

            // if we find a related testtype we use that for the current testtype
            TestType mtt;
            // The three masking-noise test types share THR_Masking's curve, Interrupted without a
            // forced right style, so their own entries' DrawCurve values are not used here.
            switch (tt)
            {
                case TestType.Masking_Continuum:
                case TestType.Masking_Speech:
                case TestType.Masking_Narrow:
                    mtt = TestType.THR_Masking;
                    break;
                default:
                    mtt = tt;
                    break;
            }

            // the requested testtype is not defined in the localization

            CurveCurveMarkerInfo C;
            // No entry means Specs, which CreateCurve turns into no line, so such points show as
            // markers only.
            if (!sym.TryGetValue(mtt, out C))
                return CurveType.Specs;

            // Only the entries built with true set a forced style: THR, THR_Masked, THR_Ipsi and
            // THR_Contra. Every other entry leaves the out value null.
            if (C.ForcedRightCurveLineSame)
            {
                ForcedRightPointCurveType = C.DrawCurve;
            }

            // Examples: THR_Ipsi returns Interrupted with a forced Interrupted; Masking_Narrow,
            // read through THR_Masking, returns Interrupted with a null forced style; THR_Masked
            // returns Specs with a forced Specs, so neither ear gets a line.
            return C.DrawCurve;
        }


        /// <summary>
        /// Returns the legend texts for tt; lcid is not used, so every code receives the same
        /// object with all its languages.
        /// </summary>
        internal TestTypeText LookupActualLegendTextForLocale(TestType tt, int lcid)
        {
            TestTypeText ttx;
            if (legendTexts.TryGetValue(tt, out ttx))
                return ttx;

            // Test types missing from legendTexts give null, which callers must check before
            // reading a language field.
            return null;
        }

    }
}
