/*
 * Sets paragraph line spacing on a rich edit control by sending EM_SETPARAFORMAT through the
 * user32 SendMessage function with a PARAFORMAT2 structure. LineHeight fills only the size, mask,
 * spacing-rule and spacing fields. The mask tells the control to apply only the line-spacing
 * members.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace AlneVio
{
    /// <summary>
    /// 扩展文本框
    /// </summary>
    
    public class TextBoxExtend
    {
        public const int WM_USER = 1024;
	    /// <summary>
	    /// Rich edit message numbers are offsets from WM_USER, so EM_SETPARAFORMAT is 1024 + 71 =
	    /// 1095.
	    /// </summary>
	    public const int EM_GETPARAFORMAT = (WM_USER+61);
	    public const int EM_SETPARAFORMAT = (WM_USER+71);
        public const long MAX_TAB_STOPS = 32L;
	    public const uint PFM_LINESPACING = 256;
      
        [DllImport("user32", CharSet = CharSet.Auto)]
		private extern static IntPtr SendMessage(
			HandleRef hWnd,
			int msg,
			int wParam,  
			ref PARAFORMAT2 lParam); 
		
       
       
        /// <summary>
        /// context must wrap a rich edit control for this message to have an effect. Reading
        /// context.Handle creates the window handle if it does not exist yet.
        /// </summary>
        public void LineHeight(Control context,int height)
        {
            PARAFORMAT2 fmt = new PARAFORMAT2() ;
            // cbSize must be the marshalled size of the whole layout, including the 32-entry tab
            // array, so the control reads the extended structure.
            fmt.cbSize = Marshal.SizeOf(fmt);
			fmt.bLineSpacingRule= 4;
			fmt.dyLineSpacing  = height;
			fmt.dwMask= PFM_LINESPACING;
            SendMessage(new HandleRef(context, context.Handle), EM_SETPARAFORMAT , 0, ref fmt);
        }
        /// <summary>
        /// Field order and widths follow the native layout for sequential marshalling. rgxTabs is
        /// marshalled inline as exactly MAX_TAB_STOPS (32) integers, so reordering or resizing any
        /// field shifts every later offset the control reads.
        /// </summary>
        private struct PARAFORMAT2
        {
            internal Int32	 cbSize; 
            internal UInt32 dwMask;
            internal Int16   wNumbering;
            internal Int16   wReserved; 
            internal Int32   dxStartIndent;
            internal Int32   dxRightIndent;
            internal Int32   dxOffset;
            internal Int16   wAlignment;
            internal Int16   cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (Int32)MAX_TAB_STOPS)]
            internal Int32[] rgxTabs; 
            // PARAFORMAT2 from here onwards 
            internal Int32 dySpaceBefore;
            internal Int32 dySpaceAfter;
            internal Int32 dyLineSpacing;
            internal Int16 sStyle;
            internal byte  bLineSpacingRule;
            internal byte  bOutlineLevel;
            internal Int16 wShadingWeight;
            internal Int16 wShadingStyle;
            internal Int16 wNumberingStart;
            internal Int16 wNumberingStyle;
            internal Int16 wNumberingTab;
            internal Int16 wBorderSpace;
            internal Int16 wBorderWidth;
            internal Int16 wBorders;
        } 
    }
}
