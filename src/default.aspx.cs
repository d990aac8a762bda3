/*
 * Serves the start page: each load reads enabled algorithm names from the Access database in the
 * algorithms folder into dataSet2, then binds DataGrid2. A separate click handler starts a
 * clustering executable from the tools folder, waits for it to exit and then forwards to the
 * results page, or to the error page when the executable cannot be started.
 */
namespace renneza
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.OleDb;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class _default : System.Web.UI.Page 
	{
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Image Image3;
		protected System.Web.UI.WebControls.HyperLink HyperLink_Help;
		protected System.Web.UI.WebControls.Image Image2;
		protected System.Data.OleDb.OleDbConnection oleDbConnection1;
		protected System.Data.OleDb.OleDbCommand oleDbSelectCommand1;
		protected System.Data.OleDb.OleDbDataAdapter oleDbDataAdapter1;
		protected System.Data.DataSet dataSet1;
		protected System.Web.UI.WebControls.DataGrid DataGrid2;
		protected System.Data.DataSet dataSet2;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			String strConn = "Provider=Microsoft.Jet.OleDb.4.0;";

			strConn += "Data Source=" + Server.MapPath("algorithms") + "\\algorithms.mdb";
			oleDbConnection1 = new OleDbConnection(strConn);

			string cmdString="SELECT algorithmName FROM algorithmInfo WHERE enabled=1 AND algorithmType=0";

			// The second assignment replaces the first, so the query that runs selects algorithms
			// with algorithmType 1.
			cmdString="SELECT algorithmName FROM algorithmInfo WHERE enabled=1 AND algorithmType=1";


			oleDbSelectCommand1 = new OleDbCommand( cmdString, oleDbConnection1);

			oleDbDataAdapter1 = new System.Data.OleDb.OleDbDataAdapter();
			oleDbDataAdapter1.SelectCommand = oleDbSelectCommand1;
			// Fill opens the closed connection itself and closes it afterwards, so no explicit
			// Open or Close is needed here; the rows land in a table named algorithms.
			oleDbDataAdapter1.Fill(dataSet2, "algorithms");
			this.DataGrid2.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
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
			this.dataSet1 = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.dataSet2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			// 
			// dataSet2
			// 
			this.dataSet2.DataSetName = "NewDataSet";
			this.dataSet2.Locale = new System.Globalization.CultureInfo("zh-CN");
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.Load += new System.EventHandler(this.Page_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataSet2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();

		}
		#endregion
	
		private void Button1_Click(object sender, System.EventArgs e)
		{

			System.Diagnostics.ProcessStartInfo procInfo = new System.Diagnostics.ProcessStartInfo();
			procInfo.FileName=@"hierarchicalClustering.exe"; //the name of the file to start
			procInfo.WorkingDirectory=Server.MapPath("tools")+"\\";
			
					 
			System.Diagnostics.Process proc=null; 
			try
			{
				proc = System.Diagnostics.Process.Start(procInfo);
			}
			catch(System.ComponentModel.Win32Exception ex)
			{Console.WriteLine("can not find file¡£\r{0}",ex);
				// Response.Redirect ends the request by throwing, so when Start fails the code
				// below, which uses proc, is not reached.
				Response.Redirect("./error.aspx");}


			// Waits with no timeout, holding this request until the tool finishes.
			proc.WaitForExit();
			Response.Redirect("./showResults.aspx");


		}
	}
}
