/*
 * Shows a tab-separated clustering output file from the Result folder as a grid and lets the user
 * tick clusters to view on their own. Page_Load calls ReadFile, which fills the dt field and
 * returns the row index where each cluster starts. Page_Load binds dt to ResultGrid, keeps those
 * indexes in Session["box"] and puts a checkbox at each start row. Button1_Click finds those
 * checkboxes again, turns the ticked ones into 1-based cluster numbers in
 * Session["clusternumbers"] and redirects to showPartialResults.aspx.
 */
namespace renneza
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;

	using System.IO;


	public class showResults : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.HyperLink HyperLink_Help;
		protected System.Web.UI.WebControls.HyperLink HyperLinkDownLoad;
		protected System.Web.UI.WebControls.HyperLink HyperLink3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DataGrid ResultGrid;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.HyperLink Hyperlink4;
		protected System.Web.UI.WebControls.HyperLink Hyperlink1;
		protected System.Web.UI.WebControls.Button Button1;

		/// <summary>
		/// Filled by ReadFile and bound in Page_Load, so ReadFile must run before DataBind.
		/// </summary>
		private DataTable dt;
		private ArrayList box;

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Clearing this makes the visualization page draw the full output file rather than a
			// previously chosen subset.
			Session["PartialOutputFileName"] = null;
			
			Hyperlink4.NavigateUrl = "./paramSetting.aspx?algorithmName=" + Session["algoName"];

			string szSourceText = Server.MapPath("Result") + "\\" + Session["OutputFileName"];

			if (File.Exists(szSourceText)==true)
			{
				box = ReadFile(szSourceText);
				// Kept in session because Button1_Click needs the start rows to find the
				// checkboxes again.
				Session["box"] = box;

				ResultGrid.DataSource = dt;
				ResultGrid.DataBind();

				// Page_Load runs on every request, including the postback that raises
				// Button1_Click, so the checkboxes are re-created before the click handler looks
				// them up. They all share the ID checkbox1 and are told apart by their grid cell.
				for (int i=0; i<box.Count; i++)
				{
					CheckBox ch = new CheckBox();
					ch.ID = "checkbox1";
					ResultGrid.Items[int.Parse(box[i].ToString())].Cells[0].Controls.Add(ch);
				}
				this.HyperLinkDownLoad.NavigateUrl = "./Result/" + Session["OutputFileName"];
			}
			else
				Response.Redirect("./error.aspx");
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
		/// Reads the first line as the count of leading name columns followed by the size of each
		/// value group, and the second line as column headers. Returns the grid row index of the
		/// first row of each cluster, starting with 0.
		/// </summary>
		private ArrayList ReadFile(string file)
		{
			ArrayList list_return = new ArrayList();

			dt = new DataTable();

			StreamReader inputfile = new StreamReader(file);
			string currentLine;
			currentLine = inputfile.ReadLine();
			string [] Names = currentLine.Split('\t');
			int Num_of_Gene = int.Parse(Names[0]);
			ArrayList Num_in_Each_For_Control = new ArrayList();
			for (int i=1; i<Names.Length; i++)
				Num_in_Each_For_Control.Add(Names[i]);

			currentLine = inputfile.ReadLine();
			Names = currentLine.Split('\t');
			int TotalItemNum = Names.Length;

			int Index_For_Seperator = 0;
			// Header index where the second group starts; a separator column is inserted just
			// before it and before each later group.
			int Pos_For_Seperator = int.Parse(Num_in_Each_For_Control[Index_For_Seperator].ToString()) + Num_of_Gene;
			Index_For_Seperator++;
			// Example with two name columns and groups of 3 and 2 (7 header fields): name, name,
			// 2-, 3-, 4-, separator, header 5, 6-, so eight columns, one more per group after the
			// first.
			for ( int i = 0; i < TotalItemNum; i++ )
				if ( i < Num_of_Gene )
					dt.Columns.Add(new DataColumn(HttpUtility.HtmlEncode(Names[i]), typeof(string)));
				else
					if ( i == Pos_For_Seperator )
					{
						for (int k=0; k<1; k++)
							dt.Columns.Add(new DataColumn("seperator" + Pos_For_Seperator.ToString() + k.ToString(), typeof(string) ));

						dt.Columns.Add(new DataColumn(HttpUtility.HtmlEncode(Names[i]), typeof(string)));
		
						if ( Index_For_Seperator < Num_in_Each_For_Control.Count )
						{
							Pos_For_Seperator += int.Parse(Num_in_Each_For_Control[Index_For_Seperator].ToString());
							Index_For_Seperator++;
						}
					}
					else
					{
						// The index prefix keeps column names distinct, since a DataTable rejects
						// a duplicate column name.
						string temp_name = i.ToString() + "-" + HttpUtility.HtmlEncode(Names[i]);
						dt.Columns.Add(new DataColumn(temp_name, typeof(string)));
					}

			// Holds rows added plus one, so Esti_Num_of_Lines - 1 is the index the next row will
			// get.
			int Esti_Num_of_Lines = 1;
			list_return.Add(Esti_Num_of_Lines - 1);

			int New_Group_Flag = 0;
			int Index_For_NoneLine = 0;
			while ((currentLine=inputfile.ReadLine()) != null)
			{
				// After 10000 rows the rest of the file is skipped and Label1 is shown.
				if ( Esti_Num_of_Lines > 10000 )
				{
					Label1.Visible = true;
					break;
				}
				if (currentLine.Equals("NONE"))
				{
					// Only the first NONE of a run adds a separator row; further NONE lines add
					// nothing until a data or pseudo-probe line resets the run.
					if ( Index_For_NoneLine == 0 )
					{
						Index_For_NoneLine = 1;
						New_Group_Flag = 1;

						DataRow r;
						r = dt.NewRow();

						for ( int j = 0; j < dt.Columns.Count; j++ )
							if (j<Num_of_Gene)
								r[j] = "seperator";
							else
								r[j] = "-";

						dt.Rows.Add(r);

						Esti_Num_of_Lines ++;
					}
				}
				else
				{
					if (currentLine.StartsWith("pseudo-probe"))
						Index_For_NoneLine = 0;
					else
					{
						Index_For_NoneLine = 0;

						// The first data row after a separator row starts a new cluster, so its
						// index is returned. Example: two data rows, then NONE, then data gives
						// separator row 2 and records 3.
						if ( New_Group_Flag == 1 )
						{
							list_return.Add(Esti_Num_of_Lines - 1);
							New_Group_Flag = 0;
						}

						DataRow r;
						r = dt.NewRow();

						Names = currentLine.Split('\t');

						int Index_For_Seperator_Local = 0;
						int Pos_For_Seperator_Local = int.Parse(Num_in_Each_For_Control[Index_For_Seperator_Local++].ToString()) + Num_of_Gene;
					
						// The loop also covers the inserted separator columns. Each separator
						// shifts later raw fields one column right, so the next separator position
						// adds the group size plus the separators already passed, and Names is
						// read at i - Index_For_Seperator_Local + 1. With two names and groups 3
						// and 2, column 5 is "|", then columns 6 and 7 read Names[5] and Names[6].
						for ( int i = 0; i < TotalItemNum + Num_in_Each_For_Control.Count - 1; i++ )
							if ( i < Num_of_Gene )
								r[i] = HttpUtility.HtmlEncode(Names[i].Substring(0, Math.Min(20, Names[i].Length) ));
							else
								if ( i == Pos_For_Seperator_Local )
								{
									r[i] = "|";
		
									if ( Index_For_Seperator_Local < Num_in_Each_For_Control.Count )
									{
										Pos_For_Seperator_Local += int.Parse(Num_in_Each_For_Control[Index_For_Seperator_Local].ToString()) + Index_For_Seperator_Local;
										Index_For_Seperator_Local ++;
									}
								}
								else
									r[i] = HttpUtility.HtmlEncode(Names[i-Index_For_Seperator_Local+1]);

						dt.Rows.Add(r);

						Esti_Num_of_Lines ++;
					}
				}                       
			}
			inputfile.Close();
			return list_return;
		}
	
		private void Button1_Click(object sender, System.EventArgs e)
		{
			// i counts the checkboxes found, so a ticked box yields its 1-based cluster number;
			// with start rows 0, 3 and 7 and the last two ticked, the list is 2, 3.
			int i = 0;
			ArrayList group_num = new ArrayList();
			ArrayList box = (ArrayList)Session["box"];

			for (int j=0; j<box.Count; j++)
			{
				CheckBox cb = (CheckBox) ResultGrid.Items[int.Parse(box[j].ToString())].Cells[0].FindControl("checkbox1");

				if(cb != null)
				{
					i++;
					if (cb.Checked)
						group_num.Add(i);
				}
			}

			Session["clusternumbers"] = group_num;
			Response.Redirect("./showPartialResults.aspx");
		}
	}
}
