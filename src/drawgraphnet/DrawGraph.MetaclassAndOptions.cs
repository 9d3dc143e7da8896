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
		/// Nested metaclass-style type for DrawGraph. Its instance constructor records DrawGraph's
		/// type handle, so it describes DrawGraph rather than itself.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public  class DrawGraphClass : TClass
		{
			/// <summary>
			/// Single shared instance, created once in the static constructor below.
			/// </summary>
			public  static DrawGraph.DrawGraphClass Instance;
			static DrawGraphClass()
			{
				Instance = new DrawGraph.DrawGraphClass();
				// Forces DrawGraph's static constructor to run, so the unit initialisation it
				// triggers is done before this type is used.
				RuntimeHelpers.RunClassConstructor(typeof(DrawGraph).TypeHandle);
			}
			public  DrawGraphClass() 
			{
				this.FInstanceTypeHandle = typeof(DrawGraph).TypeHandle;
			}
			/// <summary>
			/// Factory entry point. It builds a DrawGraph from the given ID, so callers holding
			/// only this type can still create the component.
			/// </summary>
			public  virtual object CreateInstance(string ID)
			{
				return new DrawGraph(ID);
			}
		} 
		/// <summary>
		/// Browsable(false) hides this from the designer property grid, and the same holds for
		/// every property below that carries it. Setting it in code is the only way to change it.
		/// </summary>
		[Browsable(false)]
		public  Color TextColor
		{
			get
			{
				Color result = this.FTextColour;
				return result;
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
				Color result = this.FTextBGColour;
				return result;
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
				bool result = this.FTextTransparent;
				return result;
			}
			set
			{
				this.FTextTransparent = value;
			}
		}
		/// <summary>
		/// Controls whether a stacked total is still shown when it is zero.
		/// </summary>
		[Browsable(false)]
		public  bool ShowTotalIfZero
		{
			get
			{
				bool result = this.FShowTotalIfZero;
				return result;
			}
			set
			{
				this.FShowTotalIfZero = value;
			}
		}
		/// <summary>
		/// Read-only, with no setter, so it can only be read here. It holds image map markup, and
		/// its content comes from the drawing code rather than from the caller.
		/// </summary>
		[Browsable(false)]
		public  string ImageMapText
		{
			get
			{
				string result = this.FImageMapText;
				return result;
			}
		}
		/// <summary>
		/// Extra text the caller supplies for the image map.
		/// </summary>
		[Browsable(false)]
		public  string ImageMapExtra
		{
			get
			{
				string result = this.FImageMapExtra;
				return result;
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
				string result = this.FIMName;
				return result;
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
				bool result = this.FIMLegend;
				return result;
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
				bool result = this.FIMDataArea;
				return result;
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
				bool result = this.FIMLabel;
				return result;
			}
			set
			{
				this.FIMLabel = value;
			}
		}
		[Browsable(false)]
		public  Font LineGraphFont
		{
			get
			{
				Font result = this.FLineGraphFont;
				return result;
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
				Color result = this.FLineGraphTextColour;
				return result;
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
				Color result = this.FLineGraphTextBGColour;
				return result;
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
				bool result = this.FLineGraphTextTransparent;
				return result;
			}
			set
			{
				this.FLineGraphTextTransparent = value;
			}
		}
		[Browsable(false)]
		public  TTextAlign LineGraphTextAlign
		{
			get
			{
				TTextAlign result = this.FLineGraphTextAlign;
				return result;
			}
			set
			{
				this.FLineGraphTextAlign = value;
			}
		}
		[Browsable(false)]
		public  int LineGraphTextXOffset
		{
			get
			{
				int result = this.FLineGraphTextXOffset;
				return result;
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
				int result = this.FLineGraphTextYOffset;
				return result;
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
				bool result = this.FLineGraphTextLeader;
				return result;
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
				bool result = this.FLineGraphTextBorder;
				return result;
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
				Color result = this.FLineGraphLeaderColour;
				return result;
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
				Color result = this.FLineGraphBorderColour;
				return result;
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
				bool result = this.FShowPlotBorder;
				return result;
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
				bool result = this.FHideVGrid;
				return result;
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
				bool result = this.FHideHGrid;
				return result;
			}
			set
			{
				this.FHideHGrid = value;
			}
		}
		/// <summary>
		/// The two axis-date flags below are independent, so either axis, or both, can be date
		/// based.
		/// </summary>
		[Browsable(false)]
		public  bool UseXAxisDates
		{
			get
			{
				bool result = this.FUseXAxisDates;
				return result;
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
				bool result = this.FUseYAxisDates;
				return result;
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
				TDateTimeFormat result = this.FDateTimeFormat;
				return result;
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
				bool result = this.FShowStackedValue;
				return result;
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
				bool result = this.FStackedTextTransparent;
				return result;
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
				Color result = this.FStackedTextColour;
				return result;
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
				Color result = this.FStackedTextBGColour;
				return result;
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
				TStackedTextAlign result = this.FStackedTextAlign;
				return result;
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
				Font result = this.FStackedTextFont;
				return result;
			}
			set
			{
				this.FStackedTextFont = value;
			}
		}
		/// <summary>
		/// The date and time format strings are stored without validation. An invalid pattern
		/// surfaces only when values are formatted.
		/// </summary>
		[Browsable(false)]
		public  string DateFormatString
		{
			get
			{
				string result = this.FDateFormat;
				return result;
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
				string result = this.FTimeFormat;
				return result;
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
				TGraphType result = this.FGraphType;
				return result;
			}
			set
			{
				this.FGraphType = value;
			}
		}
		/// <summary>
		/// When set, series colours are chosen at random rather than taken from configured colours.
		/// </summary>
		[Browsable(false)]
		public  bool UseRNDColour
		{
			get
			{
				bool result = this.FUseRNDColour;
				return result;
			}
			set
			{
				this.FUseRNDColour = value;
			}
		}
		/// <summary>
		/// Angle used for pie graphs. The float is stored as given, with no range check, so values
		/// outside 0 to 360 pass through unchanged.
		/// </summary>
		[Browsable(false)]
		public  float StartAngle
		{
			get
			{
				float result = this.FStartAngle;
				return result;
			}
			set
			{
				this.FStartAngle = value;
			}
		}
		/// <summary>
		/// Read-only scale result. A caller multiplies a data value by it to get a pixel offset
		/// along the X axis, for example to overlay its own marks.
		/// </summary>
		[Browsable(false)]
		public  double XPixelsPerUnit
		{
			get
			{
				double result = this.FXPixelsPerUnit;
				return result;
			}
		}
		/// <summary>
		/// Read-only counterpart of XPixelsPerUnit for the Y axis.
		/// </summary>
		[Browsable(false)]
		public  double YPixelsPerUnit
		{
			get
			{
				double result = this.FYPixelsPerUnit;
				return result;
			}
		}
		/// <summary>
		/// Read-only bar position, exposed so the caller can line up content with the first drawn
		/// bar.
		/// </summary>
		[Browsable(false)]
		public  int FirstBarPos
		{
			get
			{
				int result = this.FFirstBarPos;
				return result;
			}
		}
		/// <summary>
		/// Read-only bar position, exposed so the caller can line up content with the last drawn
		/// bar.
		/// </summary>
		[Browsable(false)]
		public  int LastBarPos
		{
			get
			{
				int result = this.FLastBarPos;
				return result;
			}
		}
		[Browsable(false)]
		public  bool ShowTrendLine
		{
			get
			{
				bool result = this.FShowTrendLine;
				return result;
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
				Color result = this.FTrendLineColour;
				return result;
			}
			set
			{
				this.FTrendLineColour = value;
			}
		}
		[Browsable(false)]
		public  int TrendLineWidth
		{
			get
			{
				int result = this.FTrendLineWidth;
				return result;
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
				string result = this.FTrendLineName;
				return result;
			}
			set
			{
				this.FTrendLineName = value;
			}
		}
		/// <summary>
		/// The ReadX and ReadY values and the ReadBar values are read-only. They hand the graph's
		/// computed scale and bar layout back to the caller, and no setter exists for any of them.
		/// </summary>
		[Browsable(false)]
		public  double ReadXGrad
		{
			get
			{
				double result = this.FReadXGrad;
				return result;
			}
		}
		[Browsable(false)]
		public  double ReadXTop
		{
			get
			{
				double result = this.FReadXTop;
				return result;
			}
		}
		[Browsable(false)]
		public  double ReadYGrad
		{
			get
			{
				double result = this.FReadYGrad;
				return result;
			}
		}
		[Browsable(false)]
		public  double ReadYTop
		{
			get
			{
				double result = this.FReadYTop;
				return result;
			}
		}
		[Browsable(false)]
		public  int ReadBarGap
		{
			get
			{
				int result = this.FReadBarGap;
				return result;
			}
		}
		[Browsable(false)]
		public  int ReadBarWidth
		{
			get
			{
				int result = this.FReadBarWidth;
				return result;
			}
		}
		/// <summary>
		/// Controls the orientation of bar totals.
		/// </summary>
		[Browsable(false)]
		public  bool BarTotalVertical
		{
			get
			{
				bool result = this.FBarTotalVertical;
				return result;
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
				bool result = this.FShowLinesWithBars;
				return result;
			}
			set
			{
				this.FShowLinesWithBars = value;
			}
		}
		/// <summary>
		/// Delegates to the runtime helper's Free, for callers that use Delphi-style lifetime calls
		/// alongside IDisposable.
		/// </summary>
		public  void Free()
		{
			TObjectHelper.Free(this);
		}
		/// <summary>
		/// The class-reflection helpers below all forward to TObjectHelper and add no logic of
		/// their own.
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
		[TMethod(4u)]
		public static bool InheritsFrom(DrawGraph.DrawGraphClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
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
		public  object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public  void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Runs the drawgraphnet unit's class constructor first, so its shared state is initialised
		/// before any DrawGraph member is used.
		/// </summary>
		static DrawGraph()
		{
			RuntimeHelpers.RunClassConstructor(typeof(drawgraphnet.Units.drawgraphnet).TypeHandle);
		}
	} 
} 
