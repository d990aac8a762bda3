/*
 * Lets the user choose an input file for each file parameter of the algorithm, either keeping the
 * listed default or uploading a replacement, and records each choice in session state for
 * paramSetting.aspx. Page_Load rebuilds the grid and its per-row controls on every request,
 * including postbacks, so both click handlers can find those controls by ID. Row j yields a
 * session entry "file"+j holding a "name = path" line, and "filenum" holds the row count that the
 * next page loops over.
 */
namespace renneza
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;

	public class fileSetting : System.Web.UI.Page 
	{
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Web.UI.WebControls.DataGrid Datagrid2;
		protected System.Web.UI.WebControls.Button BNext;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Image Image2;
		protected System.Web.UI.WebControls.HyperLink HyperLink_Help;
		protected System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
		protected System.Data.DataSet dataSet2;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Data.OleDb.OleDbDataAdapter oleDbDataAdapter1;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The algorithm is fixed here and stored as algoName, which later pages read for
			// database lookups, file names and the executable name.
			string sheet="SCSC";

			Session["algoName"]=sheet;
			String strConn = "Provider=Microsoft.Jet.OleDb.4.0;";

			strConn += "Data Source=" + Server.MapPath("algorithms") + "\\algorithms.mdb";
			OleDbConnection objConnection = new OleDbConnection(strConn);
			objConnection.Open();
			
			String strSQL="SELECT parameterName, description, defaultValue FROM fileParameters dp, algorithmInfo ai WHERE ai.ID = dp.algorithmID AND ai.algorithmName ='"+sheet+"'";	

			oleDbSelectCommand1 = new OleDbCommand(strSQL, objConnection);
			oleDbDataAdapter1 = new System.Data.OleDb.OleDbDataAdapter();
			oleDbDataAdapter1.SelectCommand = oleDbSelectCommand1;
			oleDbDataAdapter1.Fill(dataSet2, "algorithms");
			objConnection.Close();

			Datagrid2.DataBind();

			for (int j=0;j<dataSet2.Tables[0].Rows.Count;j++)
			{
				// Row j of the table matches grid item j. Cell 2 gets a link to the default file
				// in Data plus a hidden label holding the bare name for Button1_Click, and cell 3
				// gets an upload box. Repeated IDs work because each grid item is its own naming
				// container.
				Datagrid2.Items[j].Cells[2].Controls.Clear();
				 
				Label label_file=new Label();
				String str=dataSet2.Tables[0].Rows[j].ItemArray[2].ToString();
				label_file.Text="<a href=./Data/"+str+">"+str+"</a>";
				label_file.ID="shownlabel";
				Datagrid2.Items[j].Cells[2].Controls.Add(label_file);

				Label label_file2=new Label();
				label_file2.Text=str;
				label_file2.ID="hiddenlabel";
				label_file2.Visible=false;
				Datagrid2.Items[j].Cells[2].Controls.Add(label_file2);
				
				Datagrid2.Items[j].Cells[3].Controls.Clear();
				HtmlInputFile input2=new HtmlInputFile();
				input2.ID="input2";
				Datagrid2.Items[j].Cells[3].Controls.Add(input2);
				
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
			this.dataSet2 = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.dataSet2)).BeginInit();
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.BNext.Click += new System.EventHandler(this.BNext_Click);
			// 
			// dataSet2
			// 
			this.dataSet2.DataSetName = "NewDataSet";
			this.dataSet2.Locale = new System.Globalization.CultureInfo("en-US");
			this.Load += new System.EventHandler(this.Page_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataSet2)).EndInit();

		}
		#endregion
	
		/// <summary>
		/// Keeps the defaults: writes one session line per row from the hidden label's file name,
		/// then moves to the parameter page.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			int filenum=Datagrid2.Items.Count;

			Session["filenum"]=filenum;

			Label nlabel2;
			string str="";
			for (int j=0;j<filenum;j++)
			{
				nlabel2=(Label)Datagrid2.Items[j].FindControl("hiddenlabel");

				string fileParamName =Datagrid2.Items[j].Cells[0].Text;

				str="file"+j.ToString();

				Session[str]=fileParamName+" = ../Data/" + nlabel2.Text;

			}
			Response.Redirect("./paramSetting.aspx");
		}

		private void BNext_Click(object sender, System.EventArgs e)
		{
			//test for server side input check
			HtmlInputFile nfile;
			int filenum=Datagrid2.Items.Count;

			Session["filenum"]=filenum;

			string str="";
			for (int j=0;j<filenum;j++)
			{
				nfile=(HtmlInputFile)Datagrid2.Items[j].FindControl("input2");
				string fileParamName =Datagrid2.Items[j].Cells[0].Text;

				if ((nfile.PostedFile != null) && (nfile.PostedFile.ContentLength > 0))
				{
					// A file over 4194304 bytes (4 MiB) shows Label3 and stops; session entries
					// already written for earlier rows stay in place.
					if (nfile.PostedFile.ContentLength>4194304)
					{
						Label3.Visible=true;
						return;
					}
					else
					{
						// An upload named "my data.csv" for SCSC is saved as input_SCSC_, then the
						// fourteen-digit timestamp, then _my_data.txt. The extension is forced to
						// .txt and spaces become underscores.
						string fn = System.IO.Path.ChangeExtension(System.IO.Path.GetFileName(nfile.PostedFile.FileName), ".txt").Replace(" ","_");
						string AlgoName=Session["algoName"].ToString().Replace(" ","_");
						string inputFileName="input_"+AlgoName+"_"+paramSetting.GetUniqueString()+"_"+fn;
						String SaveLocation = Server.MapPath("Data") + "\\" + inputFileName;


						str="file"+j.ToString();
						try 
						{
					
							nfile.PostedFile.SaveAs(SaveLocation);
							Session[str]=fileParamName+"= ../Data/"+inputFileName;
						}	
						catch (Exception) 
						{
							Response.Redirect("./error.aspx");
						}
					}

				}
					
				else 
				{
					// A row with no uploaded file sends the user back to this page; Redirect ends
					// the request, so later rows are not processed.
					Response.Redirect("./fileSetting.aspx");
				}
					
			}
		
			Response.Redirect("./paramSetting.aspx"); 


		}
	}
}
