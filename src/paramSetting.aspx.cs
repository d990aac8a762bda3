/*
 * Collects the numeric parameters of the chosen algorithm, writes them with the file choices from
 * fileSetting.aspx into a parameter file, and runs the algorithm's executable on that file.
 * Page_Load rebuilds Datagrid1 with one text box and two validators per row on every request, so
 * Button2_Click, which runs after Load on postback, can read the typed values. Button2_Click also
 * raises the algorithm's use count, stores the output file name in session for the results pages
 * and waits up to ten minutes for the tool.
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
	using System.Diagnostics;

	public class paramSetting : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button BNext;
		protected System.Web.UI.WebControls.HyperLink HyperLink_Help;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Data.OleDb.OleDbConnection oleDbConnection1;
		protected System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
		protected System.Data.OleDb.OleDbDataAdapter oleDbDataAdapter1;
		protected System.Web.UI.WebControls.DataGrid Datagrid2;
		protected System.Web.UI.WebControls.DataGrid Datagrid1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Data.DataSet dataSet1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Data.DataSet dataSet3;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing filenum means fileSetting.aspx was not completed in this session; Redirect
			// ends the request, so the lookups below do not run.
			if (Session["filenum"]==null)
				Response.Redirect("./error.aspx");

			string sheet=Session["algoName"].ToString();

			String strConn = "Provider=Microsoft.Jet.OleDb.4.0;";

			strConn += "Data Source=" + Server.MapPath("algorithms") + "\\algorithms.mdb";
			oleDbConnection1 = new OleDbConnection(strConn);


			// Rows come back in dp.ID order with the columns name, lower bound, upper bound,
			// description and default, which the loop below reads by index 0 to 4.
			String strSQL="SELECT dp.parameterName, dp.lowerBound, dp.upperBound, dp.description, dp.defaultValue FROM doubleParameters AS dp, algorithmInfo AS ai WHERE (((ai.ID) = [dp].[algorithmID]) AND ((ai.algorithmName) ='"+sheet+"')) ORDER BY dp.ID  ";

			oleDbSelectCommand1 = new OleDbCommand(strSQL, oleDbConnection1);
			oleDbDataAdapter1 = new System.Data.OleDb.OleDbDataAdapter();
			oleDbDataAdapter1.SelectCommand = oleDbSelectCommand1;
			oleDbDataAdapter1.Fill(dataSet1, "algorithms");

			Datagrid1.DataBind();

			for (int i=0;i<dataSet1.Tables[0].Rows.Count;i++)
			{
				Datagrid1.Items[i].Cells[4].Controls.Clear();
				TextBox tbx=new TextBox();
				tbx.ID="TextBox2";
				// The default is filled in only on the first request. On postback the box is
				// recreated empty and then takes the posted text, so the user's entry is kept.
				if (!IsPostBack)
				{
					tbx.Text=dataSet1.Tables[0].Rows[i].ItemArray[4].ToString();
				}
				Datagrid1.Items[i].Cells[4].Controls.Add(tbx);

				RequiredFieldValidator rfv=new RequiredFieldValidator();
				// The ID is resolved within the same grid item, so each validator checks the box
				// in its own row.
				rfv.ControlToValidate="TextBox2";
				rfv.ErrorMessage="Empty!";
				Datagrid1.Items[i].Cells[4].Controls.Add(rfv);

				RangeValidator rv=new RangeValidator();
				rv.ControlToValidate="TextBox2";
				// The range check compares numbers as Double, bounded by the row's lowerBound and
				// upperBound.
				rv.Type=ValidationDataType.Double;

				rv.MaximumValue=dataSet1.Tables[0].Rows[i].ItemArray[2].ToString();

				rv.MinimumValue=dataSet1.Tables[0].Rows[i].ItemArray[1].ToString();	

				rv.ErrorMessage="Invalid!";
				Datagrid1.Items[i].Cells[4].Controls.Add(rv);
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
			this.dataSet1 = new System.Data.DataSet();
			this.dataSet3 = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet3)).BeginInit();
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("zh-CN");
			// 
			// dataSet3
			// 
			this.dataSet3.DataSetName = "NewDataSet";
			this.dataSet3.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet3)).EndInit();

		}
		#endregion

		/// <summary>
		/// Returns local time to the second as fourteen digits; calls within the same second return
		/// the same string, so it separates only files created at least a second apart.
		/// </summary>
		public static String GetUniqueString()
		{
			return DateTime.Now.ToString("yyyyMMddHHmmss");
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			//count the algorithm used time
			String strConn = "Provider=Microsoft.Jet.OleDb.4.0;";

			strConn += "Data Source=" + Server.MapPath("algorithms") + "\\algorithms.mdb";
			OleDbConnection objConnection = new OleDbConnection(strConn);
			objConnection.Open();
			string strSQL="SELECT usedTimes FROM algorithmInfo WHERE algorithmName=?";
			oleDbSelectCommand1 = new OleDbCommand(strSQL, objConnection);
			oleDbSelectCommand1.Parameters.AddWithValue("algorithmName", Session["algoName"].ToString());
			oleDbDataAdapter1 = new System.Data.OleDb.OleDbDataAdapter();
			oleDbDataAdapter1.SelectCommand = oleDbSelectCommand1;
			oleDbDataAdapter1.Fill(dataSet3, "algorithms");

			// Reads the current count from the first returned row, adds one and writes it back
			// with a second command on the same open connection.
			int t=Int32.Parse(dataSet3.Tables[0].Rows[0].ItemArray[0].ToString());
			t=t+1;
			OleDbCommand upDate_usedTimes = new OleDbCommand("UPDATE algorithmInfo SET usedTimes=" + t + " WHERE algorithmName=?", objConnection);
			upDate_usedTimes.Parameters.AddWithValue("algorithmName", Session["algoName"].ToString());
			upDate_usedTimes.ExecuteNonQuery();
			objConnection.Close();

			string AlgoName=Session["algoName"].ToString().Replace(" ","_");
			string str="params_"+AlgoName+"_"+GetUniqueString()+".txt";

			// The parameter file lives in tools, which is also the tool's working directory, so
			// the relative ../Result and ../Data paths written into it resolve to folders beside
			// tools.
			String mapPath=Server.MapPath("tools")+"\\"+str;
			System.IO.FileInfo fi = new System.IO.FileInfo(mapPath);
			System.IO.StreamWriter sw = fi.CreateText();


			string fileLocation="../Result/output_"+AlgoName+"_"+paramSetting.GetUniqueString();
			Session["OutputFileName"]=fileLocation+".txt";
			sw.WriteLine("k_by_k_output_clusters = "+Session["OutputFileName"].ToString());
			sw.WriteLine("outputFile_hm = "+fileLocation+"_hm.txt");
			sw.WriteLine("outputFile_ms = "+fileLocation+"_ms.txt");
			sw.WriteLine("gene_pair_result = "+fileLocation+"_genepair.txt");
			sw.WriteLine("kmeans_result_hm = ../Result/kmeans_human_aging_hf_h_core.txt");
			sw.WriteLine("kmeans_result_ms = ../Result/kmeans_fly_aging_hf_h_core.txt");
			sw.WriteLine("outputFile_diag_hm = ../Result/diag_human_clusters_aging_hf_h_core.txt");
			sw.WriteLine("outputFile_diag_ms = ../Result/diag_fly_clusters_aging_hf_h_core.txt");
			sw.WriteLine("regulatorGenesFile = ../Data/emptylist.txt");
			sw.WriteLine("Result_File_Dep = ../Result/somthing_aging_hf_h_core.txt");
			sw.WriteLine("Kmeans_Converge_Result = ../Result/kmeans_result_aging_hf_h_core.txt");

			string str2="";
			// Writes one line per file parameter from the file0, file1 and later entries set by
			// fileSetting.aspx.
			for (int i=0;i<Int32.Parse(Session["filenum"].ToString());i++)
			{
				str2="file"+i.ToString();

				sw.WriteLine(Session[str2]);
			}

			TextBox tbox=null;


			int ItemNum=Datagrid1.Items.Count;
			// Each row adds a "name = value" line from cell 0 and that row's text box.
			for (int i=0;i<ItemNum;i++)
			{
				tbox=(TextBox)Datagrid1.Items[i].FindControl("TextBox2");
				string paramNameStr =Datagrid1.Items[i].Cells[0].Text;
				string paramLine=paramNameStr+" = "+tbox.Text;
				sw.WriteLine(paramLine);
			}

			sw.Close();


			ProcessStartInfo procInfo = new ProcessStartInfo();
			procInfo.FileName=System.IO.Path.Combine(Server.MapPath("tools"), Session["algoName"]+@".exe"); //the file to start, in tools
			procInfo.WorkingDirectory=Server.MapPath("tools");
			// Only the bare parameter file name is passed, so the tool finds the file through its
			// working directory.
			procInfo.Arguments=str;

			System.Diagnostics.Process proc=null; 
			try
			{
				proc = System.Diagnostics.Process.Start(procInfo);
			}
			catch(System.ComponentModel.Win32Exception ex)
			{Console.WriteLine("can not find file¡£\r{0}",ex);
				Response.Redirect("./error.aspx");}


			// 600000 ms is ten minutes; a tool still running after that is killed and the user is
			// sent to the error page.
			proc.WaitForExit(600000);

			if (!proc.HasExited)
			{
				Console.WriteLine("forced to exit");
				proc.Kill();
				Response.Redirect("./error.aspx");
			}
			else
				Response.Redirect("./showResults.aspx");
		}
	}
}
