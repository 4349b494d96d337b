using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Resources;
using DalnoVo.Controls;

namespace CyraVex.Designer.ExternalDataSpace
{
	#region Forms de configurações do espaço abstrato

	// Janela para a seleção de dimensões do espaço abstrato
	internal class MeasuresSettings:Form
	{
		// Tamanho da linha do grid
		const int ROW_SIZE = 32;

		// Tamanho da coluna do grid
		const int COLUMN_SIZE = 36;

		// Gap (margem interna esquerda e direita) do grid dos Settings
		const int COLUMN_GAP = 16;

		SettingsTree treeMeasures;
		MeasureSettingsHeader header;
		ToolTip treeTooltip;

		// Imagens direcionadas para as configurações de espaço abstrato
		Image defaultImage;
		Image inputImage;
		Image inputOff;
		Image inputMiniImage;
		Image lockMiniImage;
		Image dynamicMiniImage;
		Image outputImage;
		Image settingsOff;
		Image cardN;
		Image cardS;
		Image cardM;
		Font boldFont;

		// Indica alteração automática feita pelas configurações de hierarquia
		bool propertyEnforcedChange;

		// Textos internos
		string[] typeLang = new string[10];
		string[] settingText = new string[4];

		// Dados a serem utilizados no Redraw dos arrows
		List<int> hierarchyIn = new List<int>();
		List<int> hierarchyOut = new List<int>();

		// Construtor da janela - processa os dados
		public MeasuresSettings(Document.Template.ExternalDataSpace.ExternalDataSpace document)
		{
			// Configurações da janela
			var assembly = Assembly.GetExecutingAssembly();
			Text = CyraVex.Resources.Text.GetLocal(assembly, "spacesSet");
			MinimumSize = new Size(400, 300);
			ClientSize = new Size(640, 380);

			defaultImage = Graphic.GetLocalImage(assembly, "schedule.png");
			inputImage = Graphic.GetLocalImage(assembly, "Input.png");
			inputMiniImage = Graphic.GetLocalImage(assembly, "InputMini.png");
			lockMiniImage = Graphic.GetLocalImage(assembly, "lockMini.png");
			dynamicMiniImage = Graphic.GetLocalImage(assembly, "lightning.png");
			outputImage = Graphic.GetLocalImage(assembly, "Output.png");
			inputOff = Graphic.GetLocalImage(assembly, "InputToSet.png");
			settingsOff = Graphic.GetLocalImage(assembly, "NoSetting.png");
			cardN = Graphic.GetLocalImage(assembly, "spaceN.png");
			cardS = Graphic.GetLocalImage(assembly, "spaceS.png");
			cardM = Graphic.GetLocalImage(assembly, "spaceM.png");
			boldFont = new Font(Font.Name, 10f, FontStyle.Bold);

			// Recuperando os textos
			for (int i = 0; i < typeLang.Length; ++i)
				typeLang[i] = CyraVex.Resources.Text.GetLocal(assembly, "Type" + i.ToString());
			settingText[0] = CyraVex.Resources.Text.GetLocal(assembly, "spaceCardinality");
			settingText[1] = CyraVex.Resources.Text.GetLocal(assembly, "spaceLock");
			settingText[2] = CyraVex.Resources.Text.GetLocal(assembly, "spaceOut");

			// Lista de configurações
			treeMeasures = new SettingsTree();
			treeMeasures.BorderColor = Color.Gray;
			treeMeasures.Dock = DockStyle.Fill;
			treeMeasures.RowSize = ROW_SIZE;
			treeMeasures.Indent = 5;
			treeMeasures.LinePen = Pens.Transparent;
			treeMeasures.DrawItem += treeMeasures_DrawItem;
			treeMeasures.MouseDown += treeMeasures_MouseDown;
			treeMeasures.MouseMove += treeMeasures_MouseMove;
			treeMeasures.Paint += treeMeasures_Paint;
			Controls.Add(treeMeasures);

			treeTooltip = new ToolTip();
			treeTooltip.InitialDelay = 1;
			treeTooltip.AutoPopDelay = 32767;

			// Cabeçalho
			header = new MeasureSettingsHeader();
			header.Font = boldFont;
			header.ColName = CyraVex.Resources.Text.GetLocal(assembly, "MeasureSpace");
			header.MeasureImg = defaultImage;
			header.CardinalityImg = cardN;
			header.InputImg = inputImage;
			header.OutputImg = outputImage;
			header.SetBounds(0, 0, 100, 31);
			header.Dock = DockStyle.Top;
			header.MouseDown += header_MouseDown;
			Controls.Add(header);

			// Rodapé
			Label property = new Label();
			property.Dock = DockStyle.Bottom;
			property.SetBounds(0, 200, 640, 44);
			Controls.Add(property);

			// Botão OK
			Button ok = new Button();
			ok.Anchor = AnchorStyles.Right;
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(440, 10, 96, 27);
			ok.Text = CyraVex.Resources.Text.GetLocal(assembly, "OK");
			property.Controls.Add(ok);

			// Botão Cancel
			Button cancel = new Button();
			cancel.Anchor = AnchorStyles.Right;
			cancel.DialogResult = DialogResult.Abort;
			cancel.SetBounds(540, 10, 94, 27);
			cancel.Text = CyraVex.Resources.Text.GetLocal(assembly, "Cancel");
			property.Controls.Add(cancel);

			AcceptButton = ok;
			// Esc goes to a hidden button returning Cancel, separate from the visible Abort
			// button, so only Esc and the close box trigger the keep-changes prompt in OnClosing.
			Button hiddenCancel = new Button();
			hiddenCancel.DialogResult = DialogResult.Cancel;
			hiddenCancel.Parent = this;
			CancelButton = hiddenCancel;

			// Carregando em ordem
			foreach (ExternalMeasureSpace measureSpace in document.Spaces)
				treeMeasures.Root.AddLast(new TreeMeasureItem(measureSpace));

			PrepareArrows();
		}

		// Evento de clique sobre o header, abre as settings de hierarquia
		void header_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the last 72 px before the right gap open hierarchy settings; the first 36 px of
			// that area choose the input side, the rest the output side.
			int position = e.X - (header.Width - 72 - COLUMN_GAP);
			if (position > 0)
			{
				// Chamando a janela de HierarchySettings
				var result = HierarchySettings.Show(treeMeasures.Root, position <= COLUMN_SIZE,
					new Rectangle(Location, Size));

				// Checa se alguma alteração automática ocorreu
				if (result == DialogResult.Yes)
					propertyEnforcedChange = true;

				if (result == DialogResult.Yes || result == DialogResult.OK)
				{
					PrepareArrows();
				}

				treeMeasures.Refresh();
			}
		}

		// Evento de pintura do tree
		void treeMeasures_Paint(object sender, PaintEventArgs e)
		{
			// Arrows 1 (entrada)
			for (int i = 0; i < hierarchyIn.Count; i += 2)
			{
				// The input arrows sit left of the input column and the output arrows left of the
				// output column; both use form Width, so they follow resizing.
				DrawArrow(e.Graphics, Width - 72 - COLUMN_GAP - 13,
					hierarchyIn[i], hierarchyIn[i + 1]);
			}

			// Arrows 2(saída)
			for (int i = 0; i < hierarchyOut.Count; i += 2)
			{
				DrawArrow(e.Graphics, Width - COLUMN_SIZE - COLUMN_GAP - 13,
					hierarchyOut[i], hierarchyOut[i + 1]);
			}
		}

		// Desenha arrow de um registro para outro
		void DrawArrow(Graphics canvas, int X, int startY, int stopY)
		{			
			// Arrow ends are row indexes, not pixels; subtracting ScrollValue keeps them aligned
			// with scrolled rows. Example: row 3, scroll 1 -> 2*32+16+1 = 81.
			int startPoint = (startY - treeMeasures.ScrollValue) * ROW_SIZE + ROW_SIZE / 2 + 1;
			int stopPoint = (stopY - treeMeasures.ScrollValue) * ROW_SIZE + ROW_SIZE / 2 + 1;

			canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			canvas.FillEllipse(Brushes.Black, X - 3, startPoint - 3, 6, 6);
			canvas.DrawLine(Pens.Black, X, startPoint, X, stopPoint);
			canvas.DrawLine(Pens.Black, X, stopPoint, X + 5, stopPoint);
			canvas.FillPolygon(Brushes.Black, new Point[] {
					new Point(X + 5, stopPoint - 4), 
					new Point(X + 5, stopPoint + 4),
					new Point(X + 12, stopPoint)});
		}

		void PrepareArrows()
		{
			int count = 0;
			hierarchyIn.Clear();
			hierarchyOut.Clear();

			// count is the row position and must match the index GetParentById returns, so the
			// tree order has to follow document.Spaces order.
			TreeMeasureItem item = treeMeasures.Root.Child as TreeMeasureItem;
			while (item != null)
			{
				// Entrada
				int index = item.GetParentById(item.HierarchyIn);
				// Pairs are stored flat as (row, target row), so the Paint loops step by 2; an id
				// with no matching space adds no arrow.
				if (index >= 0) { hierarchyIn.Add(count); hierarchyIn.Add(index); }

				// Saída
				index = item.GetParentById(item.HierarchyOut);
				if (index >= 0) { hierarchyOut.Add(count); hierarchyOut.Add(index); }

				item = item.NextNode as TreeMeasureItem;
				count++;
			}
		}

		// Move do mouse, note que x será a coordenada da hitarea, o y da linha
		void treeMeasures_MouseMove(object sender, MouseEventArgs e)
		{
			Point position = Control.MousePosition;
			position = treeMeasures.PointToClient(position);

			// The tooltip zone starts 96 px left of the gap and is divided by ROW_SIZE, so x 0-2
			// map to the first three settingText entries; larger x keeps the previous tip.
			int x = position.X - (treeMeasures.Width - 96 - COLUMN_GAP);
			if (x < 0)
			{
				if (treeMeasures.Cursor != Cursors.Default)
					treeMeasures.Cursor = Cursors.Default;

				if (treeTooltip.Tag != null)
				{
					treeTooltip.Tag = null;
					treeTooltip.SetToolTip(treeMeasures, String.Empty);
				}

				return;
			}

			if (treeMeasures.Cursor != Cursors.Hand)
				treeMeasures.Cursor = Cursors.Hand;

			x /= ROW_SIZE;
			int y = position.Y / ROW_SIZE;
			string tag = x.ToString() + "_" + y.ToString();
			// The tag stores the column and row, so the tooltip is reset only when the pointer
			// enters a new cell, not on every move.
			if ((string)treeTooltip.Tag != tag && x < settingText.Length)
			{
				treeTooltip.Tag = tag;
				treeTooltip.SetToolTip(treeMeasures, settingText[x]);
			}
		}

		// Evento de seleção de settings da árvore
		void treeMeasures_MouseDown(object sender, MouseEventArgs e)
		{
			// The clickable area is the last three columns, 108 px wide, left of the right gap;
			// column 0 is cardinality, 1 the input toggle, 2 the output toggle, matching the
			// drawing order in DrawItem.
			int position = treeMeasures.Width - 108 - COLUMN_GAP;
			if (position > e.X)
				return;

			TreeItem item = treeMeasures.GetItem(e.X, e.Y);
			if (item != null)
			{
				var measure = item as TreeMeasureItem;

				// Switch por Entrada, Saída e Cardinalidade
				switch ((e.X - position) / COLUMN_SIZE)
				{
					case 2:
						// Bit 2 set means output is on.
						measure.Settings ^= 2;
						break;
					case 1:
						// Bit 1 set turns input off; DrawItem reads (Settings & 1) == 0 as input.
						measure.Settings ^= 1;
						break;
					case 0:
						int card = ((measure.Settings >> 11) & 3) + 1;
						if (card > 2) card = 0;
						// Cardinality lives in bits 11-12 (mask 6144) and cycles 0 -> 1 -> 2 -> 0;
						// a stored 3 also wraps to 0. Example: bits 1 -> card 2 -> Settings &
						// ~6144 plus 4096.
						measure.Settings = (measure.Settings & ~6144) + (card << 11);
						break;
				}

				treeMeasures.Invalidate();
			}
		}

		// Evento de pintura dos itens do tree
		bool treeMeasures_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
		{
			if (item.Selected)
				graphics.FillRectangle(Brushes.LightSteelBlue, X, Y, this.Width - X, treeMeasures.RowSize);

			var measure = item as TreeMeasureItem;
			if (measure != null)
			{
				// Icone de Measure
				ExternalSource source = measure.Measure.Sources.Count > 0 ? measure.Measure.Sources[0] : null;
				// A missing first source is drawn as a Query type.
				ExternalSource.SourceType type = source == null ? ExternalSource.SourceType.Internal : source.Type;
				graphics.DrawImage(defaultImage, X, Y);
				
				// Mini Icone do source
				bool isInput = (measure.Settings & 1) == 0, isStatic = (measure.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE) == 0;

				Image targetMini;
				if (type == ExternalSource.SourceType.Internal)
					targetMini = isInput ? inputMiniImage : isStatic ? lockMiniImage : dynamicMiniImage;
				else
					targetMini = isStatic ? (measure.Settings & 64) > 0 ? dynamicMiniImage : lockMiniImage : dynamicMiniImage;

				if (targetMini != null)
					graphics.DrawImage(targetMini, X + ROW_SIZE, Y);

				// Titulo
				graphics.DrawString(measure.Measure.Name, boldFont, Brushes.Black, X + ROW_SIZE + 16, Y + 2);

				// Nome do tipo
				graphics.DrawString(typeLang[(int)type], Font, Brushes.DimGray, X + ROW_SIZE, Y + 17);

				// Coluna Entrada/Saída
				int pos = treeMeasures.Width - COLUMN_GAP;
				graphics.DrawImage((measure.Settings & 2) > 0 ? outputImage : inputOff,
					pos = pos - ROW_SIZE, Y);
				
				// Coluna Settings
				targetMini = type == ExternalSource.SourceType.Internal ?
					((measure.Settings & 1) == 0 ? inputImage : inputOff) : settingsOff;
				// The pos assignments step right to left: output column, then settings, then
				// cardinality, each one column wide.
				graphics.DrawImage(targetMini, pos = pos - COLUMN_SIZE, Y);

				// Coluna cardinalidade
				int cardinality = (measure.Settings >> 11) & 3;
				graphics.DrawImage(cardinality == 0 ? cardN : cardinality == 1 ? cardS : cardM, pos = pos - COLUMN_SIZE, Y);
			}

			// Returning true tells the tree the item was drawn here.
			return true;
		}
		#endregion

		// Aplica as alterações em todas as medidas
		internal void Accept()
		{
			for (var measure = treeMeasures.Root.Child as TreeMeasureItem; measure != null; measure = measure.NextNode as TreeMeasureItem)
				measure.Apply();
		}

		// Verifica se teve alguma alteração
		internal bool HasChanged()
		{
			bool change = propertyEnforcedChange;
			for (var measure = treeMeasures.Root.Child as TreeMeasureItem; measure != null; measure = measure.NextNode as TreeMeasureItem)
				change |= measure.HasChanged();

			return change;
		}

		// Evento de sobrescrita de closing, tratamento de opções
		protected override void OnClosing(CancelEventArgs e)
		{
			var result = DialogResult;
			bool change = HasChanged();
			// Abort skips the prompt and discards changes; on Cancel with changes, Yes saves, No
			// discards, Cancel keeps the dialog open.
			if (result == DialogResult.Cancel && change)
			{
				var asm = Assembly.GetExecutingAssembly();
				result = MessageBox.Show(CyraVex.Resources.Text.GetLocal(asm, "Changes"), CyraVex.Resources.Text.GetLocal(asm, "IntValQuest"),
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (result == DialogResult.Cancel)
					e.Cancel = true;
				else if (result == DialogResult.Yes)
					DialogResult = DialogResult.OK;
			}

			// Efetiva as alterações caso o DialogResult = OK
			if (DialogResult == DialogResult.OK)
			{
				Accept();
				// If nothing changed, the result becomes Cancel so the caller does not treat an
				// unchanged OK as an edit.
				if (!change)
					DialogResult = DialogResult.Cancel;
			}
		}

		// Usando exclusivamente esse tipo para poder ter acesso à propriedade protected de scroll value.
		class SettingsTree : TreeControl
		{
			internal int ScrollValue;
			protected override void OnPaint(PaintEventArgs e)
			{
				// ScrollValue is captured before base painting so DrawArrow, run from the Paint
				// event, uses the current scroll position.
				ScrollValue = scrollVertical.Value;
				base.OnPaint(e);
			}
		}
	}


	// Classe que representa a medida e sua configuração
	class TreeMeasureItem:TreeItem
	{
		// Medida
		internal readonly ExternalMeasureSpace Measure;

		// Configuração temporária
		internal int Settings;

		// Dependencias
		internal int HierarchyIn;
		internal int HierarchyOut;

		// Construtor do item
		internal TreeMeasureItem(ExternalMeasureSpace space)
		{
			// Configurando o Measure e a sua configuração temporária
			Measure = space;
			Settings = space.Settings;

			// Configurando as dependencias para editor
			HierarchyIn = space.HierarchyIn;
			HierarchyOut = space.HierarchyOut;

			// Automatically detect dynamic
			if ((Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE) == 0 && space.GetDynamicMacros().Count > 0)
				Settings |= 64;
		}

		// Construtor de clone, usado p/ movimentação na lista
		internal TreeMeasureItem(TreeMeasureItem item)
		{
			// The clone copies the editing state, including unapplied Settings and hierarchy ids,
			// so moving an item keeps pending edits.
			this.Measure = item.Measure;
			this.Settings = item.Settings;
			this.HierarchyIn = item.HierarchyIn;
			this.HierarchyOut = item.HierarchyOut;
		}

		// Recupera as configurações reais da Measure que deverão ser usadas ao Apply
		internal int RealSettings()
		{
			// Only bits 1, 2, 128 and the cardinality bits 11-12 are persisted (6275 =
			// 1+2+128+2048+4096); bit 64, the auto-detected dynamic flag, is editor-only and is
			// dropped here.
			return Settings & 6275;
		}


		// Aplica as alterações no Measure.
		internal void Apply()
		{
			Measure.Settings = RealSettings();
			// An id that no longer matches any space in the parent is saved as 0, meaning no
			// hierarchy link.
			Measure.HierarchyIn = (GetParentById(HierarchyIn) < 0) ? 0 : HierarchyIn;
			Measure.HierarchyOut = (GetParentById(HierarchyOut) < 0) ? 0 : HierarchyOut;
		}

		// Recupera um valor booleano para checar mudanças
		internal bool HasChanged()
		{
			return (Measure.Settings != RealSettings()) || (Measure.HierarchyIn != HierarchyIn) ||
				(Measure.HierarchyOut != HierarchyOut);
		}


		// Recupera o index pela propriedade do id
		internal int GetParentById(int id)
		{
			// Ids of 0 or less mean no link and always return -1 without scanning.
			if (id > 0)
				for (int i = 0; i < Measure.Parent.Spaces.Count; ++i)
					if (Measure.Parent.Spaces[i].Id == id)
						return i;

			return -1;
		}
	}
}
