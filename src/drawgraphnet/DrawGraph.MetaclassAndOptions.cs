/*
 * Exposes DrawGraph's drawing and image-map options as properties, and supplies DrawGraphClass, a
 * class-reference object that builds DrawGraph instances from an ID string. Each settable property
 * reads and writes one F-prefixed backing field directly, with no validation, events or redraw.
 * The read-only properties only return their fields and never write them. The remaining methods
 * pass this instance, or an explicit DrawGraphClass, unchanged to TObjectHelper. Two static
 * constructors form an initialisation chain: first DrawGraphClass, then DrawGraph, then the
 * drawgraphnet unit class.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using drawgraphnet.Units;
namespace drawgraphnet
{
	public  partial class DrawGraph
		: IDisposable
	{
		/// <summary>
		/// A class-reference type for DrawGraph: one shared Instance exists per AppDomain, and
		/// CreateInstance lets code holding only a TClass-style reference construct a graph.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public  class DrawGraphClass : TClass
		{
			public  static DrawGraph.DrawGraphClass Instance;
			/// <summary>
			/// Instance is assigned before DrawGraph's class constructor is forced to run. Any code
			/// reached from that constructor therefore already sees a non-null Instance.
			/// </summary>
			static DrawGraphClass()
			{
				Instance = new DrawGraph.DrawGraphClass();
				// RunClassConstructor runs DrawGraph's static constructor at most once, so
				// touching DrawGraphClass also initialises DrawGraph and, through it, the unit
				// class.
				RuntimeHelpers.RunClassConstructor(typeof(DrawGraph).TypeHandle);
			}
			public  DrawGraphClass() 
			{
				// The stored handle is the outer DrawGraph type, not DrawGraphClass, so this
				// reference stands for the graph type itself.
				this.FInstanceTypeHandle = typeof(DrawGraph).TypeHandle;
			}
			/// <summary>
			/// Every call builds a new DrawGraph, passing ID straight to its constructor. The
			/// result is typed as object, so callers must cast it, and overrides can substitute
			/// another construction.
			/// </summary>
			public  virtual object CreateInstance(string ID)
			{
				return new DrawGraph(ID);
			}
		} 
		/// <summary>
		/// Browsable(false) hides this and the following properties from design-time property
		/// grids. Setters store the value exactly as given.
		/// </summary>
		[Browsable(false)]
		public  Color TextColor
		{
			get
			{
				return this.FTextColour;
			}
			set
			{
				this.FTextColour = value;
			}
		}
		[Browsable(false)]
		public  Color TextBGColor
		{
			get
			{
				return this.FTextBGColour;
			}
			set
			{
				this.FTextBGColour = value;
			}
		}
		[Browsable(false)]
		public  bool TextTransparent
		{
			get
			{
				return this.FTextTransparent;
			}
			set
			{
				this.FTextTransparent = value;
			}
		}
		[Browsable(false)]
		public  bool ShowTotalIfZero
		{
			get
			{
				return this.FShowTotalIfZero;
			}
			set
			{
				this.FShowTotalIfZero = value;
			}
		}
		/// <summary>
		/// Has no setter; this property only reads FImageMapText.
		/// </summary>
		[Browsable(false)]
		public  string ImageMapText
		{
			get
			{
				return this.FImageMapText;
			}
		}
		/// <summary>
		/// Unlike ImageMapText, this field can be set from outside, and any string, including null,
		/// is stored unchanged.
		/// </summary>
		[Browsable(false)]
		public  string ImageMapExtra
		{
			get
			{
				return this.FImageMapExtra;
			}
			set
			{
				this.FImageMapExtra = value;
			}
		}
		[Browsable(false)]
		public  string IMName
		{
			get
			{
				return this.FIMName;
			}
			set
			{
				this.FIMName = value;
			}
		}
		[Browsable(false)]
		public  bool IMLegend
		{
			get
			{
				return this.FIMLegend;
			}
			set
			{
				this.FIMLegend = value;
			}
		}
		[Browsable(false)]
		public  bool IMDataArea
		{
			get
			{
				return this.FIMDataArea;
			}
			set
			{
				this.FIMDataArea = value;
			}
		}
		[Browsable(false)]
		public  bool IMLabel
		{
			get
			{
				return this.FIMLabel;
			}
			set
			{
				this.FIMLabel = value;
			}
		}
		/// <summary>
		/// The setter keeps the Font reference the caller passes, since Font is a class. Later
		/// changes to or disposal of that object are visible through this property.
		/// </summary>
		[Browsable(false)]
		public  Font LineGraphFont
		{
			get
			{
				return this.FLineGraphFont;
			}
			set
			{
				this.FLineGraphFont = value;
			}
		}
		[Browsable(false)]
		public  Color LineGraphTextColor
		{
			get
			{
				return this.FLineGraphTextColour;
			}
			set
			{
				this.FLineGraphTextColour = value;
			}
		}
		[Browsable(false)]
		public  Color LineGraphTextBGColor
		{
			get
			{
				return this.FLineGraphTextBGColour;
			}
			set
			{
				this.FLineGraphTextBGColour = value;
			}
		}
		[Browsable(false)]
		public  bool LineGraphTextTransparent
		{
			get
			{
				return this.FLineGraphTextTransparent;
			}
			set
			{
				this.FLineGraphTextTransparent = value;
			}
		}
		/// <summary>
		/// Stores any TTextAlign value, including one outside the enum's named members, because the
		/// setter does no range check.
		/// </summary>
		[Browsable(false)]
		public  TTextAlign LineGraphTextAlign
		{
			get
			{
				return this.FLineGraphTextAlign;
			}
			set
			{
				this.FLineGraphTextAlign = value;
			}
		}
		/// <summary>
		/// Any int is accepted, negatives included. For example, -5 is stored as -5 with no
		/// clamping.
		/// </summary>
		[Browsable(false)]
		public  int LineGraphTextXOffset
		{
			get
			{
				return this.FLineGraphTextXOffset;
			}
			set
			{
				this.FLineGraphTextXOffset = value;
			}
		}
		[Browsable(false)]
		public  int LineGraphTextYOffset
		{
			get
			{
				return this.FLineGraphTextYOffset;
			}
			set
			{
				this.FLineGraphTextYOffset = value;
			}
		}
		[Browsable(false)]
		public  bool LineGraphTextLeader
		{
			get
			{
				return this.FLineGraphTextLeader;
			}
			set
			{
				this.FLineGraphTextLeader = value;
			}
		}
		[Browsable(false)]
		public  bool LineGraphTextBorder
		{
			get
			{
				return this.FLineGraphTextBorder;
			}
			set
			{
				this.FLineGraphTextBorder = value;
			}
		}
		[Browsable(false)]
		public  Color LineGraphLeaderColor
		{
			get
			{
				return this.FLineGraphLeaderColour;
			}
			set
			{
				this.FLineGraphLeaderColour = value;
			}
		}
		[Browsable(false)]
		public  Color LineGraphBorderColor
		{
			get
			{
				return this.FLineGraphBorderColour;
			}
			set
			{
				this.FLineGraphBorderColour = value;
			}
		}
		[Browsable(false)]
		public  bool ShowPlotBorder
		{
			get
			{
				return this.FShowPlotBorder;
			}
			set
			{
				this.FShowPlotBorder = value;
			}
		}
		[Browsable(false)]
		public  bool HideVGrid
		{
			get
			{
				return this.FHideVGrid;
			}
			set
			{
				this.FHideVGrid = value;
			}
		}
		[Browsable(false)]
		public  bool HideHGrid
		{
			get
			{
				return this.FHideHGrid;
			}
			set
			{
				this.FHideHGrid = value;
			}
		}
		/// <summary>
		/// The two axis flags are independent, so both can be true at once. DateTimeFormat,
		/// DateFormatString and TimeFormatString only hold values here.
		/// </summary>
		[Browsable(false)]
		public  bool UseXAxisDates
		{
			get
			{
				return this.FUseXAxisDates;
			}
			set
			{
				this.FUseXAxisDates = value;
			}
		}
		[Browsable(false)]
		public  bool UseYAxisDates
		{
			get
			{
				return this.FUseYAxisDates;
			}
			set
			{
				this.FUseYAxisDates = value;
			}
		}
		[Browsable(false)]
		public  TDateTimeFormat DateTimeFormat
		{
			get
			{
				return this.FDateTimeFormat;
			}
			set
			{
				this.FDateTimeFormat = value;
			}
		}
		[Browsable(false)]
		public  bool ShowStackedValue
		{
			get
			{
				return this.FShowStackedValue;
			}
			set
			{
				this.FShowStackedValue = value;
			}
		}
		[Browsable(false)]
		public  bool StackedTextTransparent
		{
			get
			{
				return this.FStackedTextTransparent;
			}
			set
			{
				this.FStackedTextTransparent = value;
			}
		}
		[Browsable(false)]
		public  Color StackedTextColor
		{
			get
			{
				return this.FStackedTextColour;
			}
			set
			{
				this.FStackedTextColour = value;
			}
		}
		[Browsable(false)]
		public  Color StackedTextBGColor
		{
			get
			{
				return this.FStackedTextBGColour;
			}
			set
			{
				this.FStackedTextBGColour = value;
			}
		}
		[Browsable(false)]
		public  TStackedTextAlign StackedTextAlign
		{
			get
			{
				return this.FStackedTextAlign;
			}
			set
			{
				this.FStackedTextAlign = value;
			}
		}
		[Browsable(false)]
		public  Font StackedTextFont
		{
			get
			{
				return this.FStackedTextFont;
			}
			set
			{
				this.FStackedTextFont = value;
			}
		}
		/// <summary>
		/// The setter accepts null and empty strings without change.
		/// </summary>
		[Browsable(false)]
		public  string DateFormatString
		{
			get
			{
				return this.FDateFormat;
			}
			set
			{
				this.FDateFormat = value;
			}
		}
		[Browsable(false)]
		public  string TimeFormatString
		{
			get
			{
				return this.FTimeFormat;
			}
			set
			{
				this.FTimeFormat = value;
			}
		}
		[Browsable(false)]
		public  TGraphType GraphType
		{
			get
			{
				return this.FGraphType;
			}
			set
			{
				this.FGraphType = value;
			}
		}
		[Browsable(false)]
		public  bool UseRNDColour
		{
			get
			{
				return this.FUseRNDColour;
			}
			set
			{
				this.FUseRNDColour = value;
			}
		}
		/// <summary>
		/// The angle is stored without normalising, so 450 stays 450 rather than becoming 90.
		/// </summary>
		[Browsable(false)]
		public  float StartAngle
		{
			get
			{
				return this.FStartAngle;
			}
			set
			{
				this.FStartAngle = value;
			}
		}
		/// <summary>
		/// This property and the others that expose only a getter give read-only access to pixel
		/// scales and bar positions. None of them writes its backing field.
		/// </summary>
		[Browsable(false)]
		public  double XPixelsPerUnit
		{
			get
			{
				return this.FXPixelsPerUnit;
			}
		}
		[Browsable(false)]
		public  double YPixelsPerUnit
		{
			get
			{
				return this.FYPixelsPerUnit;
			}
		}
		[Browsable(false)]
		public  int FirstBarPos
		{
			get
			{
				return this.FFirstBarPos;
			}
		}
		[Browsable(false)]
		public  int LastBarPos
		{
			get
			{
				return this.FLastBarPos;
			}
		}
		[Browsable(false)]
		public  bool ShowTrendLine
		{
			get
			{
				return this.FShowTrendLine;
			}
			set
			{
				this.FShowTrendLine = value;
			}
		}
		[Browsable(false)]
		public  Color TrendLineColor
		{
			get
			{
				return this.FTrendLineColour;
			}
			set
			{
				this.FTrendLineColour = value;
			}
		}
		/// <summary>
		/// No range check is made, so a width of 0 or a negative width is stored as given.
		/// </summary>
		[Browsable(false)]
		public  int TrendLineWidth
		{
			get
			{
				return this.FTrendLineWidth;
			}
			set
			{
				this.FTrendLineWidth = value;
			}
		}
		[Browsable(false)]
		public  string TrendLineName
		{
			get
			{
				return this.FTrendLineName;
			}
			set
			{
				this.FTrendLineName = value;
			}
		}
		/// <summary>
		/// These Read-prefixed values are exposed read-only and cannot be changed through this
		/// type.
		/// </summary>
		[Browsable(false)]
		public  double ReadXGrad
		{
			get
			{
				return this.FReadXGrad;
			}
		}
		[Browsable(false)]
		public  double ReadXTop
		{
			get
			{
				return this.FReadXTop;
			}
		}
		[Browsable(false)]
		public  double ReadYGrad
		{
			get
			{
				return this.FReadYGrad;
			}
		}
		[Browsable(false)]
		public  double ReadYTop
		{
			get
			{
				return this.FReadYTop;
			}
		}
		[Browsable(false)]
		public  int ReadBarGap
		{
			get
			{
				return this.FReadBarGap;
			}
		}
		[Browsable(false)]
		public  int ReadBarWidth
		{
			get
			{
				return this.FReadBarWidth;
			}
		}
		[Browsable(false)]
		public  bool BarTotalVertical
		{
			get
			{
				return this.FBarTotalVertical;
			}
			set
			{
				this.FBarTotalVertical = value;
			}
		}
		[Browsable(false)]
		public  bool ShowLinesWithBars
		{
			get
			{
				return this.FShowLinesWithBars;
			}
			set
			{
				this.FShowLinesWithBars = value;
			}
		}
		/// <summary>
		/// Delegates to TObjectHelper with this instance; nothing else happens here.
		/// </summary>
		public  void Free()
		{
			TObjectHelper.Free(this);
		}
		/// <summary>
		/// The result is whatever TObjectHelper reports for this instance, typed as TClass.
		/// </summary>
		[return: TAliasType(typeof(TClass))]
		public  TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		/// <summary>
		/// The static helpers take a DrawGraphClass instance explicitly as Self and forward it unchanged.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(DrawGraph.DrawGraphClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		/// <summary>
		/// Name is passed to the helper unchanged, so any comparison rules are the helper's own.
		/// </summary>
		[TMethod(4u)]
		public static bool ClassNameIs(DrawGraph.DrawGraphClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[TMethod(4u)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(DrawGraph.DrawGraphClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[TMethod(4u)]
		public static Type ClassInfo(DrawGraph.DrawGraphClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		/// <summary>
		/// AClass is forwarded as given, including null, and the helper decides the result.
		/// </summary>
		[TMethod(4u)]
		public static bool InheritsFrom(DrawGraph.DrawGraphClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		/// <summary>
		/// Returns the MemberInfo the helper finds for AName.
		/// </summary>
		[TMethod(4u)]
		public static MemberInfo MethodAddress(DrawGraph.DrawGraphClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[TMethod(4u)]
		public static string MethodName(DrawGraph.DrawGraphClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		/// <summary>
		/// Unlike the static helpers, this works on the current instance and passes this as the
		/// subject.
		/// </summary>
		public  object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		/// <summary>
		/// Because Message is passed by ref, the helper may replace the caller's object.
		/// </summary>
		public  void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Forces the drawgraphnet unit class to initialise before DrawGraph members are used, and
		/// completes the chain begun in DrawGraphClass's static constructor.
		/// </summary>
		static DrawGraph()
		{
			RuntimeHelpers.RunClassConstructor(typeof(drawgraphnet.Units.drawgraphnet).TypeHandle);
		}
	} 
} 
