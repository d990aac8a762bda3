/*
 * Renders a tab-separated clustering output file from the Result folder as a colored heat map,
 * both into Label_Map and into a new uniquely named HTML file linked from HyperLinkHeatmap.
 * SetLabelMap reads the two header lines, builds the column header through GetTableHeader and one
 * row per data line through GetTableTR. GetTableTR standardizes each value group separately with
 * CalculateStandardizedDValue and maps each result to a color, and SetLegendMap draws the matching
 * scale. Session["color"] picks the color scheme: Page_Load sets it to 1 on the first request, and
 * Button1_Click switches it and redraws.
 */
namespace renneza
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;

	using System.IO;

	public class visualization : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label_Map;
		protected System.Web.UI.WebControls.HyperLink HyperLinkHeatmap;
		protected System.Web.UI.WebControls.HyperLink HyperLink_Help;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.Image Image2;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label_legend;
		protected System.Web.UI.WebControls.Label Label2;

		/// <summary>
		/// Number of legend entries; with the divisor 9.0 in SetLegendMap the first and last
		/// entries fall on the two thresholds.
		/// </summary>
		private const int NUMBER_OF_COLOR_SAMPLES = 10;
		/// <summary>
		/// Pixel width of a color cell; GetTableTR widens it by 5 for rows of 100 or more cells.
		/// </summary>
		private const int NODE_WIDTH = 12;

		/// <summary>
		/// Standardized values above fPosThre or below fNegThre take the end colors of the scheme;
		/// values between are blended linearly.
		/// </summary>
		private double fPosThre = 2.55;
		private double fNegThre = -2.55;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Drawing happens only on the first request; postbacks from Button1 redraw in
			// Button1_Click.
			if (!IsPostBack) 
			{
				Session["color"] = 1;

				// A partial output file in session takes precedence over the full one.
				if (Session["PartialOutputFileName"] != null) 
				{
					SetLabelMap(Session["PartialOutputFileName"].ToString(), null);
				}
				else if (Session["OutputFileName"] != null)
				{
					Label2.Text += " for " + Session["algoName"];
					SetLabelMap(Session["OutputFileName"].ToString(), null);
				}
				else
					Response.Redirect("./error.aspx");

			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Builds an HTML table of value and color pairs spread evenly from fNegThre to fPosThre in
		/// steps of 5.1 / 9 (about 0.567), plus a black missing-data entry, using the same color
		/// rules as GetTableTR.
		/// </summary>
		private void SetLegendMap()
		{
			string szMap = "<table cellSpacing=\"0\" cellPadding=\"0\" border=\"0\" ALIGN=CENTER>";
			szMap += "<tr><td><font size=\"2\">Value&nbsp;</font></td><td><font size=\"2\">&nbsp;Color</font></td>";

			for (int i = 0; i < NUMBER_OF_COLOR_SAMPLES; i++)
			{
				double fValue = fNegThre + (fPosThre-fNegThre)/9.0*i;

				int tr=0xFF, tg=0x00, tb=0x00, tr2=0xFF, tg2=0xFF, tb2=0x00;
				// Schemes by Session["color"]: 0 green to red, 1 blue to yellow, 2 black to white,
				// any other value red to yellow.
				switch(int.Parse(Session["color"].ToString()))
				{
					case 0:
						tr=0x00; tg=0xFF; tb=0x00; tr2=0xFF; tg2=0x00; tb2=0x00;
						break;
					case 1:
						tr=0x00; tg=0x00; tb=0xFF; tr2=0xFF; tg2=0xFF; tb2=0x00;
						break;
					case 2:
						tr=0x00; tg=0x00; tb=0x00; tr2=0xFF; tg2=0xFF; tb2=0xFF;
						break;
				}

				int iRED, iGreen, iBlue;
				if (fValue > fPosThre)
				{
					iRED   = tr2;
					iGreen = tg2;
					iBlue  = tb2;
				}
				else if (fValue < fNegThre)
				{
					iRED   = tr;
					iGreen = tg;
					iBlue  = tb;
				}
				else
				{
					// Blend by the value's fraction of the threshold range; the int cast truncates
					// toward zero. Example in scheme 1 at 0: fraction 0.5 gives red and green 127
					// and blue 255 - 127 = 128, so #7f7f80.
					iRED   = tr  + (int)((fValue-fNegThre)/(fPosThre-fNegThre)*(tr2-tr));
					iGreen = tg  + (int)((fValue-fNegThre)/(fPosThre-fNegThre)*(tg2-tg));	
					iBlue  = tb  + (int)((fValue-fNegThre)/(fPosThre-fNegThre)*(tb2-tb));
				}

				// Each channel is padded to two hex digits so the color always has six digits.
				string r = Convert.ToString(iRED, 16);
				if  (r.Length == 1)
					r = "0" + r;

				string g = Convert.ToString(iGreen, 16);
				if  (g.Length == 1)
					g = "0" + g;

				string b = Convert.ToString(iBlue, 16);
				if  (b.Length == 1)
					b = "0" + b;

				string s = "#" + r + g + b;

				// The value label is cut to 5 characters, with the full value in the tooltip. The
				// M is drawn in the background color, so only the colored block shows.
				szMap = szMap + "<tr><td><font size=\"1\">" + fValue.ToString().Substring(0, Math.Min(5,fValue.ToString().Length)) + "</font></td>" +
					"<td><DIV style=\"WIDTH:" + NODE_WIDTH.ToString() + "px; CURSOR:help; BACKGROUND-COLOR:" + s + "\">" +
					"<a title=\"" + fValue.ToString() + "\">" +
					"<font color=\"" + s + "\" size=\"1\">M</font></a></div></td>";
			}
			szMap += "<tr><td><font size=\"1\">missing data</font></td><td><DIV style=\"WIDTH:" + NODE_WIDTH.ToString() + "px; CURSOR:help; BACKGROUND-COLOR:#000000\"><a title=\"missing data\"><font color=\"#000000\" size=\"1\">M</font></a></div></td>";
			Label_legend.Text = szMap;
		}

		/// <summary>
		/// Draws the legend, then writes the heat map for the named file line by line to a new htm
		/// file while building the same markup for Label_Map, so the saved file matches what the
		/// page shows.
		/// </summary>
		private void SetLabelMap(string filename, ArrayList a_Separator)
		{
			SetLegendMap();

			// A unique name per call gives each redraw its own saved file.
			string outputfilename = "heatmap_" + paramSetting.GetUniqueString() + ".htm";
			string szSink = this.Server.MapPath("Result") + "\\" + outputfilename;   // saved heat map
			HyperLinkHeatmap.NavigateUrl = "./Result/" + outputfilename;

			string szMap;

			// Use FileInfo to get a StreamWriter
			System.IO.FileInfo f1 = new System.IO.FileInfo(szSink);
			System.IO.StreamWriter sw = f1.CreateText();
			sw.AutoFlush = true;

			sw.WriteLine("<html><body>");

			// build the table header
			szMap = "<table cellSpacing=\"0\" cellPadding=\"0\" border=\"0\">";
			sw.Write(szMap);

			string strOrigin = this.Server.MapPath("Result") + "\\" + filename;
			StreamReader sr = new StreamReader(strOrigin);

			string currentLine;

			// first line to construct the header
			currentLine = sr.ReadLine();
			string [] Names = currentLine.Split('\t');
			int Num_of_Gene = int.Parse(Names[0]);
			ArrayList Num_in_Each_For_Control = new ArrayList();
			for (int i=1; i<Names.Length; i++)
				Num_in_Each_For_Control.Add(Names[i]);

			currentLine = sr.ReadLine();

			string szText = GetTableHeader(currentLine, Num_of_Gene, Num_in_Each_For_Control);
			szMap += szText;
			sw.WriteLine(szText);

			// Numbers only data rows; spacer rows and skipped lines do not advance it.
			int Gene_No = 1;

			string strEmpty = "<tr><td><font color=\"white\" size=1>-</font></td></tr>";
			int Empty_Line_Flag = 0;
			int Count = 0;
			while ((currentLine=sr.ReadLine()) != null)
			{
				Count ++;
				// Stops after 5000 input lines, NONE and pseudo-probe lines included, and shows
				// Label1.
				if (Count > 5000)
				{
					Label1.Visible = true;
					break;
				}

				string tr_Str = "";
				if (currentLine.StartsWith("NONE"))
				{
					// Only the first NONE of a run adds a blank spacer row.
					if (Empty_Line_Flag == 0)
					{
						Empty_Line_Flag = 1;
						tr_Str = strEmpty;
					}
				}
				else
				{
					if (currentLine.StartsWith("pseudo-probe"))
						Empty_Line_Flag = 0;
					else
					{
						Empty_Line_Flag = 0;

						tr_Str = GetTableTR(currentLine, Gene_No++, Num_of_Gene, Num_in_Each_For_Control);
					}
				}
				// For a repeated NONE or a pseudo-probe line tr_Str stays empty, so no row is
				// added.
				szMap += tr_Str;
				sw.WriteLine(tr_Str);
			}

			szMap += "</table>";
			sw.WriteLine("</table>");

			Label_Map.Text = szMap;

			sw.WriteLine("</body></html>");
			sw.Close();	
			sr.Close();
		}

		/// <summary>
		/// Builds one table row: the row number, the name fields cut to 50 characters, then a
		/// colored cell per value, with a white cell before each later value group. Values are
		/// standardized within their own group, NA fields are kept out of the mean and shown black,
		/// and each standardized value becomes its cell's tooltip.
		/// </summary>
		private string GetTableTR(string line, int row, int NumOfGenes, ArrayList NumInSpecies)
		{
			ArrayList m_Values = new ArrayList();
			ArrayList m_Masks = new ArrayList();
			ArrayList m_StandardizedValues = new ArrayList();

			ArrayList values = new ArrayList();
			ArrayList values_color = new ArrayList();

			string [] Names = line.Split('\t');
			int TotalItemNum = Names.Length;

			string szMap;

			int index=0;
			
			szMap = "<tr>";
			szMap = szMap + "<td nowrap><font size=1>" + row.ToString() + "&nbsp;</font></td>";

			for (int i=0; i<NumOfGenes; i++)
				szMap = szMap + "<td nowrap><font size=1>" + HttpUtility.HtmlEncode(Names[i].Substring(0,Math.Min(50, Names[i].Length))) + "&nbsp;</font></td>";
			

			int Index_For_Seperator = 0;
			// Positions here count raw fields of the line, which holds no separator fields, so
			// each next position just adds the group size.
			int Pos_For_Seperator = int.Parse(NumInSpecies[Index_For_Seperator++].ToString()) + NumOfGenes;
			m_Values.Clear();
			m_Masks.Clear();
			for ( int i = NumOfGenes; i < Pos_For_Seperator; i++ )
				if (Names[i].Equals("NA"))
				{
					m_Values.Add( 0 );
					m_Masks.Add(0);
				}
				else
				{
					m_Values.Add( Names[i] );
					m_Masks.Add(1);
				}
			m_StandardizedValues = CalculateStandardizedDValue(m_Values, m_Masks);

			
			// Example with two names and groups of 3 and 2 on the line g1 g2 1 2 3 4 NA: the first
			// group standardizes to about -1.22, 0, 1.22. At field 5 a separator is added and the
			// group [4, NA] is standardized with index reset, giving 0 for the 4 and missing data
			// for NA.
			for ( int i = NumOfGenes; i < TotalItemNum; i++ )
				if ( i == Pos_For_Seperator )
				{
					// This marker text is matched below to color the cell white.
					values.Add("just a seprator");
					
					if ( Index_For_Seperator < NumInSpecies.Count )
					{
						Pos_For_Seperator += int.Parse(NumInSpecies[Index_For_Seperator++].ToString());

						m_Values.Clear();
						m_Masks.Clear();
						for ( int j = i; j < Pos_For_Seperator; j++ )
							if (Names[j].Equals("NA"))
							{
								m_Values.Add( 0 );
								m_Masks.Add(0);
							}
							else
							{
								m_Values.Add( Names[j] );
								m_Masks.Add(1);
							}
						m_StandardizedValues = CalculateStandardizedDValue(m_Values, m_Masks);

						index = 0;
					}

					// Field i itself is the first value of the new group, so it is added right
					// after the separator.
					if ( int.Parse(m_Masks[index].ToString()) != 0 )
						values.Add(m_StandardizedValues[index].ToString());
					else
						values.Add("missing data");
					index ++;
				}
				else
				{
					if ( int.Parse(m_Masks[index].ToString()) != 0 )
							values.Add(m_StandardizedValues[index].ToString());
						else
							values.Add("missing data");
						index ++;
				}
			

			// Now counts value cells plus separator cells.
			TotalItemNum = values.Count;

			for (int i = 0; i < TotalItemNum; i++)
			if (values[i].ToString().Equals("just a seprator"))
			{
				values_color.Add("#FFFFFF");
			}
			else if (values[i].ToString().Equals("missing data"))
			{
				values_color.Add("#000000");
			}
			else
			{
                double value_for_spot = double.Parse(values[i].ToString());
			
				int tr=0xFF, tg=0x00, tb=0x00, tr2=0xFF, tg2=0xFF, tb2=0x00;
				switch(int.Parse(Session["color"].ToString()))
				{
					case 0:
						tr=0x00; tg=0xFF; tb=0x00; tr2=0xFF; tg2=0x00; tb2=0x00;
						break;
					case 1:
						tr=0x00; tg=0x00; tb=0xFF; tr2=0xFF; tg2=0xFF; tb2=0x00;
						break;
					case 2:
						tr=0x00; tg=0x00; tb=0x00; tr2=0xFF; tg2=0xFF; tb2=0xFF;
						break;
				}

				int iRED, iGreen, iBlue;
				if (value_for_spot > fPosThre)
				{
					iRED   = tr2;
					iGreen = tg2;
					iBlue  = tb2;
				}
				else if (value_for_spot < fNegThre)
				{
					iRED   = tr;
					iGreen = tg;
					iBlue  = tb;
				}
				else
				{
					iRED   = tr  + (int)((value_for_spot-fNegThre)/(fPosThre-fNegThre)*(tr2-tr));
					iGreen = tg  + (int)((value_for_spot-fNegThre)/(fPosThre-fNegThre)*(tg2-tg));	
					iBlue  = tb  + (int)((value_for_spot-fNegThre)/(fPosThre-fNegThre)*(tb2-tb));
				}

				string r = Convert.ToString(iRED, 16);
				if  (r.Length == 1)
					r = "0" + r;

				string g = Convert.ToString(iGreen, 16);
				if  (g.Length == 1)
					g = "0" + g;

				string b = Convert.ToString(iBlue, 16);
				if  (b.Length == 1)
					b = "0" + b;
								
				values_color.Add("#" + r + g + b);
			}


			int width;
			if (TotalItemNum < 100)
				width = NODE_WIDTH;
			else
				width = NODE_WIDTH+5;

			// Same cell markup as the legend: a color block whose tooltip is the standardized
			// value or missing data.
			for (int j = 0; j < TotalItemNum; j++)
			{
				szMap = szMap + "<td><DIV style=\"WIDTH:" + width.ToString() + "px; CURSOR:help; BACKGROUND-COLOR:";
                szMap = szMap + values_color[j];
				szMap = szMap + "\">";
				szMap = szMap + "<a title=\"";
				szMap = szMap + values[j];
				szMap = szMap + "\"><font color=\"";
				szMap = szMap + values_color[j];
				szMap = szMap + "\" size=\"1\">M</font></a></div></td>";
			}

						
			return szMap;
		}
		
		/// <summary>
		/// Builds the header row: No., the encoded name headers, then for each value column its
		/// 1-based position among value columns, with the header text as tooltip. A "-" cell with
		/// tooltip just a seprator goes before the first column of each later group, lining up with
		/// the white cells from GetTableTR. With groups of 3 and 2 the numbers read 1, 2, 3, -, 4,
		/// 5.
		/// </summary>
		private string GetTableHeader(string line, int NumOfGenes, ArrayList NumInSpecies)
		{
			string [] Names = line.Split('\t');
			int TotalItemNum = Names.Length;

			string szMap;
			szMap = "<tr><td><font size=\"1\">No.&nbsp;</font></td>";

			for (int j=0; j<NumOfGenes; j++)
			{
				szMap += "<td>";
				szMap += "<font size=\"1\">";
				szMap += HttpUtility.HtmlEncode(Names[j]);
				szMap += "&nbsp;</font></td>";
			}

			ArrayList display_String_temp = new ArrayList();
			ArrayList display_Num_temp = new ArrayList();

			int i = 0;
			int pos = int.Parse(NumInSpecies[i++].ToString()) + NumOfGenes;
			for (int j=NumOfGenes; j<TotalItemNum; j++)
				if ( j == pos)
				{
					display_String_temp.Add("just a seprator");
					display_Num_temp.Add("-");

					display_String_temp.Add( Names[j] );
					display_Num_temp.Add( j - NumOfGenes + 1 );

					if (i < NumInSpecies.Count)
						pos += int.Parse(NumInSpecies[i++].ToString());
				}
				else
				{
					display_String_temp.Add( Names[j] );
					display_Num_temp.Add( j - NumOfGenes + 1 );
				}
			TotalItemNum = display_String_temp.Count;

			for (int j=0; j<TotalItemNum; j++)
			{
				szMap += "<td><div style=\"CURSOR:help\"><a title=\"";
				szMap += HttpUtility.HtmlEncode(display_String_temp[j].ToString());
				szMap += "\"><font size=\"1\">";
				szMap += display_Num_temp[j].ToString();
				szMap += "</font></a></div></td>";
			}

			szMap += "</tr>";

			return szMap;
		}

		/// <summary>
		/// Returns, for each entry, its distance from the mean of the unmasked entries divided by
		/// their population standard deviation, sqrt(mean of squares minus square of mean). Masked
		/// entries are left out of mean and deviation and enter the output as 0; callers show them
		/// as missing. If every entry is masked, dividing by a MaskCount of 0 makes the mean NaN,
		/// and so every result is NaN.
		/// </summary>
		private ArrayList CalculateStandardizedDValue(ArrayList values, ArrayList mask)
		{
			float fRunningSum = 0.0f;
			float fRunningSumSquare = 0.0f;
			float fDeviation;

			int TotalItemNum = values.Count;
			float [] newValue = new float[TotalItemNum];
			ArrayList standardizedValues = new ArrayList();
			
			int MaskCount = 0;
			for (int i=0; i<TotalItemNum; i++)
				if ( int.Parse(mask[i].ToString()) != 0 )
				{
					newValue[i] = float.Parse(values[i].ToString());
					fRunningSum += newValue[i];
					fRunningSumSquare += newValue[i]*newValue[i];
					MaskCount ++;
				}

			fRunningSum /= MaskCount;
			fRunningSumSquare /= MaskCount;
			fDeviation = (float)Math.Sqrt(fRunningSumSquare - fRunningSum*fRunningSum);
			// All equal values leave no deviation (zero, or NaN after rounding); dividing by 1 then
			// keeps each value at about 0, its distance from the mean.
			if (!(fDeviation > 0))
				fDeviation = 1;

			for (int i=0; i<TotalItemNum; i++)
				standardizedValues.Add((newValue[i] - fRunningSum)/fDeviation);

			return standardizedValues;
		}
	
		private void Button1_Click(object sender, System.EventArgs e)
		{
			// (x + 1) % 2 turns 1 into 0 and 0 into 1, so this button switches between schemes 0
			// and 1.
			Session["color"] = ( int.Parse(Session["color"].ToString())+1 ) % 2;

			// Same file choice as Page_Load, redrawn with the new scheme; each redraw writes a new
			// heat map file.
			if (Session["PartialOutputFileName"] != null) 
			{
				SetLabelMap(Session["PartialOutputFileName"].ToString(), null);
			}
			else if (Session["OutputFileName"] != null)
			{
				SetLabelMap(Session["OutputFileName"].ToString(), null);
			}
			else
				Response.Redirect("./error.aspx");
		}
	}
}
