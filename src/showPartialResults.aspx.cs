/*
 * Shows only the clusters the user selected from the tool's output file and writes the same subset
 * to a new file beside it. Page_Load builds the path from Session["OutputFileName"], calls
 * showSomeClusters to fill the dt field, and then binds ResultGrid to it, so the call must come
 * before the binding. The reader expects a first line holding a count of leading columns and the
 * group sizes, then a header line, then data lines grouped into clusters that end with NONE lines.
 */
namespace renneza
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;


	public class showPartialResults : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.HyperLink Hyperlink4;
		protected System.Web.UI.WebControls.HyperLink Hyperlink1;
		protected System.Web.UI.WebControls.HyperLink HyperLink_Help;
		protected System.Web.UI.WebControls.HyperLink HyperLink3;
		protected System.Web.UI.WebControls.HyperLink HyperLinkDownLoad;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DataGrid ResultGrid;
		private DataTable dt;

		private void Page_Load(object sender, System.EventArgs e)
		{

			if (!IsPostBack)
			{

				Hyperlink4.NavigateUrl="./showResults.aspx";

				string fileLoc=Server.MapPath("Result")+"\\"+Session["OutputFileName"];


				if (File.Exists(fileLoc))
				{
					showSomeClusters(fileLoc);

					ResultGrid.DataSource=this.dt;
					ResultGrid.DataBind();

					HyperLinkDownLoad.NavigateUrl="./Result/"+Session["OutputFileName"];
				}
				else
					Response.Redirect("./error.aspx");

			}
		}

		private void showSomeClusters(String file)
		{
			// Cluster numbers are compared with Contains against the 1-based counter showStep, so
			// they must be stored as boxed ints.
			ArrayList clusternum=(ArrayList)Session["clusternumbers"];
			String str2;
			string filenm=paramSetting.GetUniqueString();
			Session["PartialOutputFileName"]=Session["OutputFileName"].ToString()+"_p"+filenm+".txt";
			str2=file+"_p"+filenm+".txt";


			System.IO.FileInfo fi2 = new System.IO.FileInfo(str2);
			System.IO.StreamWriter sw = fi2.CreateText();

			this.dt=new DataTable();

			DataRow dr;

			StreamReader sr=new StreamReader(file);
			string line=null;

			string[] lineInfo;
			int field_step;
			int field_num;

			int clusterID_counter=1;


			ArrayList group_sizes=new ArrayList();

			line=sr.ReadLine();
			sw.WriteLine(line);
			lineInfo=line.Split('\t');
			// Example: a first line of 2, 3 and 4 gives two leading columns followed by groups of
			// 3 and 4 data columns.
			field_step=Int32.Parse(lineInfo[0]);
			for (int i=1;i<lineInfo.Length;i++)
				group_sizes.Add(lineInfo[i]);

			line=sr.ReadLine();
			sw.WriteLine(line);
			lineInfo=line.Split('\t');
			field_num=lineInfo.Length;

			int group_counter=0;
			int next_step=Int32.Parse(group_sizes[group_counter].ToString())+field_step;
			group_counter++;

			// With that example and a 9-field header, j 0 and 1 keep their names and 2 to 4 get
			// names such as "2-name". At j 5 (2+3), one separator column is added before that
			// header's own column, and next_step moves to 9, past the end, giving 10 columns. The
			// index prefix keeps column names unique.
			for (int j=0;j<field_num;j++)
			{
				if (j<field_step)
					dt.Columns.Add(new DataColumn(HttpUtility.HtmlEncode(lineInfo[j]),typeof(string)));
				else if (j==next_step)
				{
					for (int k=0;k<clusterID_counter;k++)
						dt.Columns.Add(new DataColumn("seperator"+next_step.ToString()+k.ToString(),typeof(string)));
					dt.Columns.Add(new DataColumn(HttpUtility.HtmlEncode(lineInfo[j]),typeof(string)));
					if (group_counter<group_sizes.Count)
					{
						next_step+=Int32.Parse(group_sizes[group_counter].ToString());
						group_counter++;
					}
				}
				else
				{
					string str=j.ToString()+"-"+HttpUtility.HtmlEncode(lineInfo[j]);
					dt.Columns.Add(new DataColumn(str,typeof(string)));
				}
			}

			int showStep=1;
			int cluster_ended=0;
			int isnonsep=0;

			while ((line=sr.ReadLine())!=null) 
			{ 
			
				// Only the first NONE after a cluster counts, and it adds a separator row only if
				// that cluster had a shown line.
				if (line.Equals("NONE"))
				{
					if (cluster_ended==0)
					{
						cluster_ended=1;
					    if (isnonsep==1)
						{
							isnonsep=0;

							sw.WriteLine(line);
							dr=dt.NewRow();
							for (int j=0;j<dt.Columns.Count;j++)
							{
								if (j<field_step)
									dr[j]="seperator";
								else
									dr[j]="-";
							}

							dt.Rows.Add(dr);

						}


						continue;
					}
					else
					{
						continue;
					}
				}

				if (line.StartsWith("pseudo-probe"))
				{
					continue;
				}
				else
				{
					// The first data line after a NONE starts the next cluster number.
					if (cluster_ended==1)
					{
						showStep++;
						cluster_ended=0;
					}
					
					if (clusternum.Contains(showStep))
					{
						isnonsep=1;
						sw.WriteLine(line);
						dr=dt.NewRow();
						lineInfo=line.Split('\t');

						int group_counter2=0;
						int itemid=Int32.Parse(group_sizes[group_counter2++].ToString())+field_step;
						// Continuing the example, itemid starts at 5. Column 5 gets "|" and itemid
						// moves to 10 (5+4+1, where the 1 counts the separator already inserted).
						// So columns 2 to 4 read fields 2 to 4, and columns 6 to 9 read fields 5
						// to 8.
						for (int i=0;i<field_num+group_sizes.Count-1;i++)
						{						
							if (i<field_step)
								dr[i]=HttpUtility.HtmlEncode(lineInfo[i].Substring(0,Math.Min(20,lineInfo[i].Length)));
							else if (i==itemid)
							{
								dr[i]="|"; //seperator
								if (group_counter2<group_sizes.Count)
								{
									itemid+=Int32.Parse (group_sizes[group_counter2].ToString())+group_counter2;
									group_counter2++;
								}
							}
							else
								dr[i]=HttpUtility.HtmlEncode(lineInfo[i-group_counter2+1]);
						}

						dt.Rows.Add(dr);
					}

				}

			
			} 
			sr.Close();

			sw.Close();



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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
