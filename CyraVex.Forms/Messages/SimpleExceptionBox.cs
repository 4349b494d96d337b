/*
 * Shows a modal message dialog with a main text, an icon, a hidden detail text that a small toggle
 * button reveals, and a row of buttons built at run time. The static Show, ShowDialog and
 * ShowCustomDialog overloads each create a new instance and call Display, DisplayDialog or
 * DisplayCustomDialog. Each of these adds its buttons through DoButton, then calls DoSize, DoText
 * and DoImage in that order and runs the form modally. DoButton lays buttons out from right to
 * left by growing the shared offset x, and DoSize reads that offset to widen the form, so every
 * button must exist before DoSize runs. A button click stores that button's integer Tag in
 * dialogResult and closes the form with OK; any other way of closing returns the fallback value
 * kept in the form's own Tag.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Forms.Messages
{
	/// <summary>
	/// An instance serves one display only: x, the buttons in pBottom and the fallback Tag build up
	/// during a single Display* call and are never reset, so a second call on the same instance
	/// would add a second set of buttons.
	/// </summary>
	public class SimpleExceptionBox : Form
	{
		#region 内部类
		/// <summary>
		/// Four-state toggle whose only state is which of the four shared static images Image
		/// refers to. Mouse enter and leave switch between the OFF and ON variants, and a click
		/// switches between the DOWN and UP variants. Every test compares references, so an image
		/// from anywhere else matches no branch and freezes the button.
		/// </summary>
		internal class DetailButton : Control
		{
			#region Resources
			/// <summary> 按钮闭合状态图标 </summary>
			static Image BUTTON_DOWN_OFF;
			/// <summary> 按钮开启状态图标 </summary>
			static Image BUTTON_DOWN_ON;
			/// <summary> 按钮关闭状态图标 </summary>
			static Image BUTTON_UP_OFF;
			/// <summary> 按钮关闭状态图标 </summary>
			static Image BUTTON_UP_ON;
			#endregion

			#region 私有成员
			/// <summary> 图标风格 </summary>
			Image image;
			#endregion

			#region 私有属性
			/// <summary>
			/// The setter calls Invalidate so that each state change in the mouse and click
			/// handlers is repainted at once.
			/// </summary>
			Image Image
			{
				get { return this.image; }
				set { this.image = value; Invalidate(); }
			}
			#endregion

			#region 构造函数
			/// <summary>
			/// Runs once, before the first DetailButton is created, so all instances share these
			/// four Image objects. That sharing is what lets the handlers identify the state by
			/// reference equality.
			/// </summary>
			static DetailButton()
			{
				// 装载图片资源
				BUTTON_DOWN_OFF = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Messages.ButtonDownOff.png");
				BUTTON_DOWN_ON = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Messages.ButtonDownOn.png");
				BUTTON_UP_OFF = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Messages.ButtonUpOff.png");
				BUTTON_UP_ON = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Messages.ButtonUpOn.png");
			}
			#endregion

			#region 公共构造函数
			/// <summary> 初始化 DetailButton 类的新实例。 </summary>
			public DetailButton()
			{
				// With UserPaint, AllPaintingInWmPaint and Opaque, OnPaint alone draws the control
				// and no background is erased first; ResizeRedraw repaints the whole control on
				// every resize, and Selectable lets it take focus.
				SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw
					| ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint, true);
				// 设置图标
				this.Image = BUTTON_DOWN_OFF;
			}
			#endregion

			#region 保护函数
			/// <summary>
			/// Draws the top half white and the bottom half in a state-dependent colour, separated
			/// by a light-gray line, then the state image unscaled at the origin. Because the
			/// control is Opaque, a null image leaves the control entirely unpainted.
			/// </summary>
			protected override void OnPaint(PaintEventArgs pe)
			{
				if (this.image != null) // 判断非空
				{
					Graphics g = pe.Graphics;
					if (g != null)
					{
						// 绘制一条分界线
						g.FillRectangle(Brushes.White, 0, 0, this.Width, this.Height / 2);
						// The UP images follow an odd number of clicks, which is when
						// dbDetail_Click has shown the WhiteSmoke detail panel. In that state the
						// lower half turns WhiteSmoke; otherwise it uses the system control
						// colour.
						g.FillRectangle(this.Image == BUTTON_UP_OFF || this.Image == BUTTON_UP_ON ? Brushes.WhiteSmoke : SystemBrushes.Control, 0, this.Height / 2, this.Width, this.Height / 2);
						g.DrawLine(Pens.LightGray, 0, this.Height / 2, this.Width, this.Height / 2);
						g.DrawImage(image, 0, 0);
					}
				}
			}
			/// <summary>
			/// Swaps to the lit variant while keeping the direction. The two separate ifs cannot
			/// both fire, because after the first swap the image is an ON image and the second test
			/// fails.
			/// </summary>
			protected override void OnMouseEnter(EventArgs e)
			{
				if (this.Image == BUTTON_DOWN_OFF)
				{
					this.Image = BUTTON_DOWN_ON;
				}
				if (this.Image == BUTTON_UP_OFF)
				{
					this.Image = BUTTON_UP_ON;
				}
				// 继续后续步骤
				base.OnMouseEnter(e);
			}
			/// <summary>
			/// Mirror of OnMouseEnter: goes back to the unlit variant of the same direction.
			/// </summary>
			protected override void OnMouseLeave(EventArgs e)
			{
				if (this.Image == BUTTON_DOWN_ON)
				{
					this.Image = BUTTON_DOWN_OFF;
				}
				if (this.Image == BUTTON_UP_ON)
				{
					this.Image = BUTTON_UP_OFF;
				}
				// 继续后续步骤
				base.OnMouseLeave(e);
			}
			/// <summary>
			/// Flips the direction and keeps the hover state. The else-if chain is required: with
			/// plain ifs, DOWN_OFF would become UP_OFF and then match the UP_OFF test and flip
			/// straight back. base.OnClick runs after the swap, so the Click subscriber
			/// dbDetail_Click sees the new image state.
			/// </summary>
			protected override void OnClick(EventArgs e)
			{
				if (this.Image == BUTTON_DOWN_OFF)
				{
					this.Image = BUTTON_UP_OFF;
				}
				else if (this.Image == BUTTON_DOWN_ON)
				{
					this.Image = BUTTON_UP_ON;
				}
				else if (this.Image == BUTTON_UP_OFF)
				{
					this.Image = BUTTON_DOWN_OFF;
				}
				else if (this.Image == BUTTON_UP_ON)
				{
					this.Image = BUTTON_DOWN_ON;
				}
				// 继续后续步骤
				base.OnClick(e);
			}
			#endregion
		}
		#endregion

		#region 系统变量
		/// <summary>
		/// Button to receive focus the first time the form is shown. It is set by the Display*
		/// methods, then consumed and cleared in OnShown.
		/// </summary>
		Control defaultControl;
		#endregion

		#region 设计器变量
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pTop;
		private System.Windows.Forms.Panel pBottom;
		private System.Windows.Forms.Label lText;
		private System.Windows.Forms.PictureBox pbIcon;
		private DetailButton dbDetail;
		private System.Windows.Forms.Panel pDetail;
		private Label lDetail;
		private FlowLayoutPanel flLayout;
		private Label lBottomSeparator;
		private Label lTopSeparator;
		/// <summary>
		/// Running distance from pBottom's right edge to the right edge of the next button. It
		/// starts as a 9-pixel margin, grows by each button's width plus 11 in DoButton, and DoSize
		/// then adds a text-indent allowance before using it as the required client width.
		/// </summary>
		private int x = 9;
		private Panel pBox;
		private Label lDetailInfo;
		private PictureBox pbPoint;
		/// <summary>
		/// Integer result of the clicked button, copied from that button's Tag by b_Click. It stays
		/// -1 until a button is clicked, and it is read only when ShowDialog returned OK.
		/// </summary>
		private int dialogResult = -1;
		/// <summary>
		/// Default button position requested by the caller; -1, or any value outside the number of
		/// buttons, means no button is focused first.
		/// </summary>
		private int defaultIndex = -1;
		#endregion

		#region 构造函数
		/// <summary> 禁止外部创建实例 </summary>
		private SimpleExceptionBox()
		{
			// 初始化表单
			InitializeComponent();
			// 装载资源
			this.lDetailInfo.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Detail");
			// Loads the bullet image shown beside the detail caption from the same assembly
			// resources that DetailButton uses.
			this.pbPoint.Image = CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Messages.PointDetail.png");
		}

		/// <summary>
		/// A box with one OK button (result 0) that a subclass shows itself, as ExceptionDialog does.
		/// </summary>
		protected SimpleExceptionBox(string text, string detail, string caption, MessageBoxImage icon)
			: this()
		{
			// The OK button carries result 0 and serves as both the Enter and the Esc button, and
			// Tag = 0 makes 0 the fallback result too. DoSize must follow the button, as in the
			// Display* methods.
			Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Ok"), 0);
			CancelButton = b;
			AcceptButton = b;
			Tag = 0;
			DoSize();
			DoText(text, detail, caption);
			DoImage(icon);
		}
		#endregion

		#region 公共函数
		/// <summary> 显示消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 要显示详细信息的文本。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(string text, string detail)
		{
			// All Show overloads end in the seven-argument version, filling a missing owner or
			// caption with null, MessageBoxIcon.None and Button1 as defaults.
			return Show(null, text, detail, null, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		/// <summary> 显示消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(string text, string detail, string caption)
		{
			return Show(null, text, detail, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 要显示详细信息的文本。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(IWin32Window owner, string text, string detail)
		{
			return Show(owner, text, detail, null, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(string text, string detail, string caption, MessageBoxButtons buttons)
		{
			return Show(null, text, detail, caption, buttons, MessageBoxIcon.None);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(IWin32Window owner, string text, string detail, string caption)
		{
			return Show(owner, text, detail, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(string text, string detail, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(null, text, detail, caption, buttons, icon);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <param name="defaultButton"> 要设为默认值的按钮。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(string text, string detail, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return Show(null, text, detail, caption, buttons, icon, defaultButton);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(IWin32Window owner, string text, string detail, string caption, MessageBoxButtons buttons)
		{
			return Show(owner, text, detail, caption, buttons, MessageBoxIcon.None);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(IWin32Window owner, string text, string detail, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Button1 is the default position, which Display maps to index 0, the leftmost button.
			return Show(owner, text, detail, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <param name="defaultButton"> 要设为默认值的按钮。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static DialogResult Show(IWin32Window owner, string text, string detail, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			// A new instance per call, because a box's button layout and result state can only be
			// built once.
			SimpleExceptionBox msgbox = new SimpleExceptionBox();
			return msgbox.Display(owner, text, detail, caption, buttons, icon, defaultButton);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(string text, string detail)
		{
			return ShowDialog(null, text, detail, null, MessageBoxButton.Ok, MessageBoxImage.None);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(IWin32Window owner, string text, string detail)
		{
			return ShowDialog(owner, text, detail, null, MessageBoxButton.Ok, MessageBoxImage.None);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(string text, string detail, string caption)
		{
			return ShowDialog(null, text, detail, caption, MessageBoxButton.Ok, MessageBoxImage.None);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(IWin32Window owner, string text, string detail, string caption)
		{
			return ShowDialog(owner, text, detail, caption, MessageBoxButton.Ok, MessageBoxImage.None);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(string text, string detail, string caption, MessageBoxButton buttons)
		{
			return ShowDialog(null, text, detail, caption, buttons, MessageBoxImage.None);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(IWin32Window owner, string text, string detail, string caption, MessageBoxButton buttons)
		{
			return ShowDialog(owner, text, detail, caption, buttons, MessageBoxImage.None);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(string text, string detail, string caption, MessageBoxButton buttons, MessageBoxImage icon)
		{
			// MessageBoxButton.None equals none of the single flags that DisplayDialog compares
			// defaultButton with, so no button gets initial focus.
			return ShowDialog(null, text, detail, caption, buttons, icon, MessageBoxButton.None);
		}

		/// <summary> 显示模式消息框用以提示用户。 </summary>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <param name="defaultButton"> 要设为默认值的按钮。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(string text, string detail, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxButton defaultButton)
		{
			return ShowDialog(null, text, detail, caption, buttons, icon, defaultButton);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(IWin32Window owner, string text, string detail, string caption, MessageBoxButton buttons, MessageBoxImage icon)
		{
			return ShowDialog(owner, text, detail, caption, buttons, icon, MessageBoxButton.None);
		}

		/// <summary> 显示模式消息框用以提示用户，该消息框显示于指定父窗口的顶层。 </summary>
		/// <param name="owner"> 所有者窗口。 </param>
		/// <param name="text"> 要显示的文本。 </param>
		/// <param name="detail"> 详细描述信息。 </param>
		/// <param name="caption"> 要显示的标题。 </param>
		/// <param name="buttons"> 消息框显示的按钮总数。 </param>
		/// <param name="icon"> 要显示的图标。 </param>
		/// <param name="defaultButton"> 要设为默认值的按钮。 </param>
		/// <returns> 标识是哪个按钮被单击了。 </returns>
		public static MessageBoxResult ShowDialog(IWin32Window owner, string text, string detail, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxButton defaultButton)
		{
			SimpleExceptionBox msgbox = new SimpleExceptionBox();
			return msgbox.DisplayDialog(owner, text, detail, caption, buttons, icon, defaultButton);
		}

		/// <summary>
		/// Custom buttons get results 0, 1, 2… in array order; -1 as the default position falls
		/// outside the range check, so no button is focused.
		/// </summary>
		public static int ShowCustomDialog(string text, string detail, string caption, MessageBoxImage icon, params string[] buttons)
		{
			return ShowCustomDialog(null, text, detail, caption, icon, -1, buttons);
		}

		public static int ShowCustomDialog(string text, string detail, string caption, MessageBoxImage icon, int defaultButton, params string[] buttons)
		{
			return ShowCustomDialog(null, text, detail, caption, icon, defaultButton, buttons);
		}

		public static int ShowCustomDialog(IWin32Window owner, string text, string detail, string caption, MessageBoxImage icon, params string[] buttons)
		{
			return ShowCustomDialog(owner, text, detail, caption, icon, -1, buttons);
		}

		public static int ShowCustomDialog(IWin32Window owner, string text, string detail, string caption, MessageBoxImage icon, int defaultButton, params string[] buttons)
		{
			SimpleExceptionBox msgbox = new SimpleExceptionBox();
			return msgbox.DisplayCustomDialog(owner, text, detail, caption, icon, defaultButton, buttons);
		}
		#endregion

		#region 私有函数
		/// <summary>
		/// Builds the fixed WinForms button sets, adding each set from right to left: the first
		/// DoButton call lands rightmost. Each button's Tag holds the int value of its
		/// DialogResult, so the clicked button's value converts straight back. The form's Tag holds
		/// the result used when the dialog closes without a click, such as from the title bar.
		/// </summary>
		private DialogResult Display(IWin32Window owner, string text, string detail, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			// Button1 to Button3 become positions 0 to 2 counted from the left; any other value
			// leaves defaultIndex at -1.
			switch (defaultButton)
			{
				case MessageBoxDefaultButton.Button1:
					defaultIndex = 0;
					break;
				case MessageBoxDefaultButton.Button2:
					defaultIndex = 1;
					break;
				case MessageBoxDefaultButton.Button3:
					defaultIndex = 2;
					break;
			}
			if (buttons == MessageBoxButtons.OK)
			{
				// 添加按钮
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Ok"), (int)DialogResult.OK);
				// 设置触发键
				AcceptButton = b;
				CancelButton = b;
				// 设置结果
				Tag = DialogResult.OK;
			}
			else if (buttons == MessageBoxButtons.OKCancel)
			{
				// 添加按钮
				Button c = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Cancel"), (int)DialogResult.Cancel);
				Button o = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Ok"), (int)DialogResult.OK);
				// 设置触发键
				CancelButton = c;
				AcceptButton = o;
				// 设置结果
				Tag = DialogResult.Cancel;
			}
			else if (buttons == MessageBoxButtons.AbortRetryIgnore)
			{
				// 添加按钮
				DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Ignore"), (int)DialogResult.Ignore);
				Button r = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Retry"), (int)DialogResult.Retry);
				Button a = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Abort"), (int)DialogResult.Abort);
				// 设置触发键
				AcceptButton = r;
				CancelButton = a;
				// 设置结果
				Tag = DialogResult.Abort;
			}
			else if (buttons == MessageBoxButtons.YesNoCancel)
			{
				// 添加按钮
				Button c = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Cancel"), (int)DialogResult.Cancel);
				DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.No"), (int)DialogResult.No);
				Button y = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Yes"), (int)DialogResult.Yes);
				// 设置触发键
				CancelButton = c;
				AcceptButton = y;
				// 设置结果
				Tag = DialogResult.Cancel;
			}
			else if (buttons == MessageBoxButtons.YesNo)
			{
				// 添加按钮
				Button n = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.No"), (int)DialogResult.No);
				Button y = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Yes"), (int)DialogResult.Yes);
				// 设置触发键
				CancelButton = n;
				AcceptButton = y;
				// 设置结果
				Tag = DialogResult.No;
			}
			else if (buttons == MessageBoxButtons.RetryCancel)
			{
				// 添加按钮
				Button c = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Cancel"), (int)DialogResult.Cancel);
				Button r = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Retry"), (int)DialogResult.Retry);
				// 设置触发键
				CancelButton = c;
				AcceptButton = r;
				// 设置结果
				Tag = DialogResult.Cancel;
			}
			// pBottom's Controls are in the order added, which runs right to left, so the position
			// is counted from the end. For YesNoCancel the controls are [Cancel, No, Yes], Count
			// is 3, Button1 gives index 3-1-0 = 2 (Yes, the leftmost) and Button2 gives index 1
			// (No).
			if (defaultIndex >= 0 && defaultIndex < pBottom.Controls.Count)
				defaultControl = pBottom.Controls[pBottom.Controls.Count - 1 - defaultIndex];
			// 调整尺寸
			DoSize();
			// 显示文本
			DoText(text, detail, caption);
			// 显示图标
			if (icon == MessageBoxIcon.Error)
			{
				DoImage(MessageBoxImage.Error);
			}
			else if (icon == MessageBoxIcon.Hand)
			{
				DoImage(MessageBoxImage.Hand);
			}
			else if (icon == MessageBoxIcon.Stop)
			{
				DoImage(MessageBoxImage.Hand);
			}
			else if (icon == MessageBoxIcon.Question)
			{
				DoImage(MessageBoxImage.Question);
			}
			else if (icon == MessageBoxIcon.Exclamation)
			{
				DoImage(MessageBoxImage.Exclamation);
			}
			else if (icon == MessageBoxIcon.Warning)
			{
				DoImage(MessageBoxImage.Warning);
			}
			else if (icon == MessageBoxIcon.Information)
			{
				DoImage(MessageBoxImage.Information);
			}
			else if (icon == MessageBoxIcon.Asterisk)
			{
				DoImage(MessageBoxImage.Asterisk);
			}
			// 打开对话框, 返回取值
			return ((owner != null ? ShowDialog(owner) : ShowDialog()) == DialogResult.OK ? (DialogResult)dialogResult : (DialogResult)Tag);
		}

		private MessageBoxResult DisplayDialog(IWin32Window owner, string text, string detail, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxButton defaultButton)
		{
			defaultIndex = (int)defaultButton;
			// 添加按钮
			if ((buttons & (MessageBoxButton.Cancel)) == MessageBoxButton.Cancel)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Cancel"), (int)MessageBoxResult.Cancel);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.Cancel;
				if (defaultButton == MessageBoxButton.Cancel) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.Abort)) == MessageBoxButton.Abort)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Abort"), (int)MessageBoxResult.Abort);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.Abort;
				if (defaultButton == MessageBoxButton.Abort) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.Ignore)) == MessageBoxButton.Ignore)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Ignore"), (int)MessageBoxResult.Ignore);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.Ignore;
				if (defaultButton == MessageBoxButton.Ignore) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.Retry)) == MessageBoxButton.Retry)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Retry"), (int)MessageBoxResult.Retry);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.Retry;
				if (defaultButton == MessageBoxButton.Retry) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.Ok)) == MessageBoxButton.Ok)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Ok"), (int)MessageBoxResult.Ok);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.Ok;
				if (defaultButton == MessageBoxButton.Ok) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.No)) == MessageBoxButton.No)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.No"), (int)MessageBoxResult.No);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.No;
				if (defaultButton == MessageBoxButton.No) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.NoToAll)) == MessageBoxButton.NoToAll)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.NoToAll"), (int)MessageBoxResult.NoToAll);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.NoToAll;
				if (defaultButton == MessageBoxButton.NoToAll) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.Yes)) == MessageBoxButton.Yes)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Yes"), (int)MessageBoxResult.Yes);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.Yes;
				if (defaultButton == MessageBoxButton.Yes) defaultControl = b;
			}
			if ((buttons & (MessageBoxButton.YesToAll)) == MessageBoxButton.YesToAll)
			{
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.YesToAll"), (int)MessageBoxResult.YesToAll);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? MessageBoxResult.YesToAll;
				if (defaultButton == MessageBoxButton.YesToAll) defaultControl = b;
			}
			// 调整尺寸
			DoSize();
			// 显示文本
			DoText(text, detail, caption);
			// 显示图标
			DoImage(icon);
			// 打开对话框
			return ((owner != null ? ShowDialog(owner) : ShowDialog()) == DialogResult.OK ? (MessageBoxResult)dialogResult : (MessageBoxResult)Tag);
		}

		private int DisplayCustomDialog(IWin32Window owner, string text, string detail, string caption, MessageBoxImage icon, int defaultButton, string[] buttons)
		{
			// Unlike Display, defaultButton indexes pBottom's Controls directly, in add order, so
			// 0 is the first string, drawn rightmost.
			defaultIndex = defaultButton;
			// 添加按钮
			if (buttons != null && buttons.Length > 0)
			{
				// Each string becomes a button whose result is its array index. The first string
				// is placed rightmost and becomes the Esc button and fallback result 0, and the
				// last string is leftmost and answers Enter.
				for (int i = 0; i < buttons.Length; i++)
				{
					Button b = DoButton(buttons[i], i);
					// 设置触发键
					CancelButton = CancelButton ?? b;
					AcceptButton = b;
					// 设置结果
					Tag = Tag ?? i;
				}
			}
			else
			{
				// A null or empty array still gets one localized OK button with result 0, so the dialog can
				// always be closed with a value.
				Button b = DoButton(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleExceptionBox.Ok"), 0);
				// 设置触发键
				CancelButton = CancelButton ?? b;
				AcceptButton = b;
				// 设置结果
				Tag = Tag ?? 0;
			}
			if (defaultIndex >= 0 && defaultIndex < pBottom.Controls.Count)
				defaultControl = pBottom.Controls[defaultIndex];
			// 调整尺寸
			DoSize();
			// 显示文本
			DoText(text, detail, caption);
			// 显示图标
			DoImage(icon);
			// 打开对话框
			return ((owner != null ? ShowDialog(owner) : ShowDialog()) == DialogResult.OK ? dialogResult : (int)Tag);
		}

		/// <summary>
		/// Buttons are at least 86 wide, or the measured text width plus 20, and 26 high, placed 13
		/// pixels from pBottom's top. With pBottom 373 wide, a first 86-wide button sits at
		/// 373-86-9 = 278 and x becomes 9+97 = 106, so the next 86-wide button sits at 373-86-106 =
		/// 181.
		/// </summary>
		private Button DoButton(string text, int result)
		{
			// 初始化按钮
			Button b = new Button();
			// Right anchoring keeps each button's distance from pBottom's right edge if the panel
			// widens.
			b.Anchor = AnchorStyles.Right;
			b.Text = text;
			b.Size = new Size(Math.Max(86, TextRenderer.MeasureText(text, Font).Width + 20), 26);
			// TabIndex falls as x grows, so buttons further left come earlier in the tab order.
			b.TabIndex = int.MaxValue - x;
			b.Tag = result;
			// 设置按钮位置
			b.Bounds = new Rectangle(pBottom.Width - b.Width - x, 13, b.Width, b.Height);
			pBottom.Controls.Add(b);
			// Every button from DoButton shares b_Click, which reads the result from the Tag set
			// above.
			b.Click += new EventHandler(b_Click);
			x += (b.Width + 11);
			return b;
		}

		/// <summary>
		/// Must run exactly once, after the last DoButton call: it adds lText.Left - 21 to x in
		/// place, so a second call would add the allowance again. With three 86-wide buttons, x = 9
		/// + 3×97 = 300, plus 73 - 21 gives 352, which fits inside 373, so the form keeps its
		/// width.
		/// </summary>
		private void DoSize()
		{
			// 调整横向尺寸
			x += lText.Left - 21;
			if (ClientSize.Width < x) // 防止按钮超出窗口
			{
				SetClientSizeCore(x, ClientSize.Height);
			}
			// 设置显示文本最大尺寸
			lText.MaximumSize = new Size(Width - lText.Left - 9, Int32.MaxValue);
		}

		private void DoText(string text, string detail, string caption)
		{
			this.Text = caption;
			// A trailing line is appended to both labels, making each auto-sized label one line
			// taller than its text. A null text or detail yields just that extra line.
			this.lText.Text = text + "\n ";
			lDetail.Text = detail + "\n ";
		}

		/// <summary>
		/// Maps each supported image kind to the matching system icon bitmap; any other value,
		/// including None, leaves pbIcon empty.
		/// </summary>
		private void DoImage(MessageBoxImage icon)
		{
			switch (icon)
			{
				case MessageBoxImage.Application:
					pbIcon.Image = SystemIcons.Application.ToBitmap();
					return;
				case MessageBoxImage.Asterisk:
					pbIcon.Image = SystemIcons.Asterisk.ToBitmap();
					return;
				case MessageBoxImage.Error:
					pbIcon.Image = SystemIcons.Error.ToBitmap();
					return;
				case MessageBoxImage.Exclamation:
					pbIcon.Image = SystemIcons.Exclamation.ToBitmap();
					return;
				case MessageBoxImage.Hand:
					pbIcon.Image = SystemIcons.Hand.ToBitmap();
					return;
				case MessageBoxImage.Information:
					pbIcon.Image = SystemIcons.Information.ToBitmap();
					return;
				case MessageBoxImage.Question:
					pbIcon.Image = SystemIcons.Question.ToBitmap();
					return;
				case MessageBoxImage.Warning:
					pbIcon.Image = SystemIcons.Warning.ToBitmap();
					return;
				case MessageBoxImage.WinLogo:
					pbIcon.Image = SystemIcons.WinLogo.ToBitmap();
					return;
				default:
					return;
			}
		}

		private void b_Click(object sender, EventArgs e)
		{
			this.dialogResult = (int)((Control)sender).Tag;
			// Assigning DialogResult ends the modal ShowDialog loop, and OK tells the Display*
			// methods to use dialogResult instead of the Tag fallback.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Bottom anchoring lets the toggle follow the form's bottom edge while the layout sizes
		/// itself to the text. Pinning it to Top|Left before the detail panel appears keeps the
		/// form's growth from moving it down by the panel's height.
		/// </summary>
		private void dbDetail_Click(object sender, EventArgs e)
		{
			dbDetail.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			// 显示或隐藏详细信息
			pDetail.Visible = !pDetail.Visible;
		}
		#endregion

		#region 保护函数
		/// <summary>
		/// Focus is moved only once, on first display; clearing the field stops any later OnShown
		/// from moving focus again.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			// 当对话框第一次显示时需要改变输入焦点
			if (this.defaultControl != null)
			{
				this.defaultControl.Focus();
				this.defaultControl = null;
			}
			base.OnShown(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region 设计器
		/// <summary>
		/// The top-down flLayout stacks pTop (white, icon and text), pDetail (WhiteSmoke, hidden at
		/// start) and pBottom (the button row). The form auto-sizes with GrowAndShrink, so showing
		/// or hiding pDetail changes the dialog's height. dbDetail sits on the form itself and is
		/// added before flLayout, which places it above flLayout in z-order so it stays visible
		/// over pTop.
		/// </summary>
		private void InitializeComponent()
		{
			this.pTop = new System.Windows.Forms.Panel();
			this.lTopSeparator = new System.Windows.Forms.Label();
			this.lText = new System.Windows.Forms.Label();
			this.pbIcon = new System.Windows.Forms.PictureBox();
			this.pBottom = new System.Windows.Forms.Panel();
			this.pDetail = new System.Windows.Forms.Panel();
			this.pbPoint = new System.Windows.Forms.PictureBox();
			this.lDetailInfo = new System.Windows.Forms.Label();
			this.pBox = new System.Windows.Forms.Panel();
			this.lDetail = new System.Windows.Forms.Label();
			this.lBottomSeparator = new System.Windows.Forms.Label();
			this.flLayout = new System.Windows.Forms.FlowLayoutPanel();
			this.dbDetail = new SimpleExceptionBox.DetailButton();
			this.pTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
			this.pDetail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbPoint)).BeginInit();
			this.pBox.SuspendLayout();
			this.flLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// pTop
			// 
			this.pTop.AutoSize = true;
			this.pTop.BackColor = System.Drawing.Color.White;
			this.pTop.Controls.Add(this.lTopSeparator);
			this.pTop.Controls.Add(this.lText);
			this.pTop.Controls.Add(this.pbIcon);
			this.pTop.Location = new System.Drawing.Point(0, 0);
			this.pTop.Margin = new System.Windows.Forms.Padding(0);
			this.pTop.MinimumSize = new System.Drawing.Size(373, 84);
			this.pTop.Name = "pTop";
			this.pTop.Size = new System.Drawing.Size(373, 84);
			this.pTop.TabIndex = 0;
			// 
			// lTopSeparator
			// 
			this.lTopSeparator.BackColor = System.Drawing.Color.DarkGray;
			this.lTopSeparator.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lTopSeparator.Location = new System.Drawing.Point(0, 83);
			this.lTopSeparator.Name = "lTopSeparator";
			this.lTopSeparator.Size = new System.Drawing.Size(373, 1);
			this.lTopSeparator.TabIndex = 0;
			// 
			// lText
			// 
			this.lText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lText.AutoSize = true;
			this.lText.Location = new System.Drawing.Point(73, 24);
			this.lText.Name = "lText";
			this.lText.Size = new System.Drawing.Size(0, 13);
			this.lText.TabIndex = 0;
			// 
			// pbIcon
			// 
			this.pbIcon.Location = new System.Drawing.Point(29, 24);
			this.pbIcon.Margin = new System.Windows.Forms.Padding(0);
			this.pbIcon.Name = "pbIcon";
			this.pbIcon.Size = new System.Drawing.Size(37, 32);
			this.pbIcon.TabIndex = 0;
			this.pbIcon.TabStop = false;
			// 
			// pBottom
			// 
			this.pBottom.BackColor = System.Drawing.SystemColors.Control;
			this.pBottom.Location = new System.Drawing.Point(0, 132);
			this.pBottom.Margin = new System.Windows.Forms.Padding(0);
			this.pBottom.MinimumSize = new System.Drawing.Size(373, 49);
			this.pBottom.Name = "pBottom";
			this.pBottom.Size = new System.Drawing.Size(373, 49);
			this.pBottom.TabIndex = 1;
			// 
			// pDetail
			// 
			this.pDetail.AutoSize = true;
			this.pDetail.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pDetail.Controls.Add(this.pbPoint);
			this.pDetail.Controls.Add(this.lDetailInfo);
			this.pDetail.Controls.Add(this.pBox);
			this.pDetail.Controls.Add(this.lBottomSeparator);
			this.pDetail.Location = new System.Drawing.Point(0, 84);
			this.pDetail.Margin = new System.Windows.Forms.Padding(0);
			this.pDetail.MinimumSize = new System.Drawing.Size(373, 0);
			this.pDetail.Name = "pDetail";
			this.pDetail.Size = new System.Drawing.Size(373, 48);
			this.pDetail.TabIndex = 0;
			this.pDetail.Visible = false;
			// 
			// pbPoint
			// 
			this.pbPoint.Location = new System.Drawing.Point(62, 23);
			this.pbPoint.Margin = new System.Windows.Forms.Padding(0);
			this.pbPoint.Name = "pbPoint";
			this.pbPoint.Size = new System.Drawing.Size(11, 11);
			this.pbPoint.TabIndex = 4;
			this.pbPoint.TabStop = false;
			// 
			// lDetailInfo
			// 
			this.lDetailInfo.AutoSize = true;
			this.lDetailInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lDetailInfo.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lDetailInfo.Location = new System.Drawing.Point(59, 7);
			this.lDetailInfo.Name = "lDetailInfo";
			this.lDetailInfo.Size = new System.Drawing.Size(0, 13);
			this.lDetailInfo.TabIndex = 0;
			// 
			// pBox
			// 
			this.pBox.AutoScroll = true;
			this.pBox.AutoSize = true;
			this.pBox.Controls.Add(this.lDetail);
			this.pBox.Location = new System.Drawing.Point(76, 26);
			this.pBox.MaximumSize = new System.Drawing.Size(294, 97);
			this.pBox.MinimumSize = new System.Drawing.Size(294, 0);
			this.pBox.Name = "pBox";
			this.pBox.Size = new System.Drawing.Size(294, 19);
			this.pBox.TabIndex = 2;
			// 
			// lDetail
			// 
			this.lDetail.AutoSize = true;
			this.lDetail.Location = new System.Drawing.Point(0, 0);
			this.lDetail.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
			this.lDetail.Name = "lDetail";
			this.lDetail.Size = new System.Drawing.Size(0, 13);
			this.lDetail.TabIndex = 0;
			// 
			// lBottomSeparator
			// 
			this.lBottomSeparator.BackColor = System.Drawing.Color.DarkGray;
			this.lBottomSeparator.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lBottomSeparator.Location = new System.Drawing.Point(0, 47);
			this.lBottomSeparator.Name = "lBottomSeparator";
			this.lBottomSeparator.Size = new System.Drawing.Size(373, 1);
			this.lBottomSeparator.TabIndex = 1;
			// 
			// flLayout
			// 
			this.flLayout.AutoSize = true;
			this.flLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flLayout.BackColor = System.Drawing.Color.White;
			this.flLayout.Controls.Add(this.pTop);
			this.flLayout.Controls.Add(this.pDetail);
			this.flLayout.Controls.Add(this.pBottom);
			this.flLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flLayout.Location = new System.Drawing.Point(0, 1);
			this.flLayout.Margin = new System.Windows.Forms.Padding(0);
			this.flLayout.Name = "flLayout";
			this.flLayout.Size = new System.Drawing.Size(373, 181);
			this.flLayout.TabIndex = 1;
			// 
			// dbDetail
			// 
			this.dbDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.dbDetail.Location = new System.Drawing.Point(12, 74);
			this.dbDetail.Name = "dbDetail";
			this.dbDetail.Size = new System.Drawing.Size(20, 20);
			this.dbDetail.TabIndex = 0;
			this.dbDetail.Click += new System.EventHandler(this.dbDetail_Click);
			// 
			// SimpleExceptionBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.ClientSize = new System.Drawing.Size(373, 131);
			this.Controls.Add(this.dbDetail);
			this.Controls.Add(this.flLayout);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimpleExceptionBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SimpleExceptionBox";
			this.pTop.ResumeLayout(false);
			this.pTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
			this.pDetail.ResumeLayout(false);
			this.pDetail.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbPoint)).EndInit();
			this.pBox.ResumeLayout(false);
			this.pBox.PerformLayout();
			this.flLayout.ResumeLayout(false);
			this.flLayout.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
