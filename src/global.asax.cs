namespace renneza 
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;

  /// <summary>
  /// HTTP Application.
  /// </summary>
  /// <remarks>
  /// <para>The HTTP Application is what executes the web application within the context of an HTTP server. Its primary responsibility is to start up the appropriate runtime modules such as sessions and security etc. and forward the request for further processing by one of its handler classes (e.g. 
  /// a page or web service).</para>
  /// <para>.NET allows multiple instances of the Application object to be created at runtime in order to keep the HTTP pipeline flowing as efficiently as possible. As such, any data that should be used across requests should be kept in static
  /// variables.</para>
  /// <para>The last stage of a request through the HTTP Application is the Application_End event. An Application_End event will eventually be triggered on every application instance.</para>
  /// </remarks>
  public class Global	: System.Web.HttpApplication
	{
        /// <summary>
        /// Several instances of this class can exist at once, so fields here are per instance. The
        /// handlers below keep no shared state, and nothing seeds the session keys the pages rely
        /// on (algoName, filenum, fileN, OutputFileName).
        /// </summary>
        public Global()
        {
            // Only creates the components container. No modules or handlers are registered here.
            InitializeComponent();
        }

		/// <summary>
		/// Null until the constructor runs InitializeComponent. Nothing is ever added to the
		/// container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Called when the application first starts or starts a new session after the server has been restarted.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Application_Start(Object sender, EventArgs e)
		{
		
		}
		
		/// <summary>
		/// Called when a new session is created. Session-Specific information should be placed in the Session state HttpSessionState class (accessible as Session["value"]).<seealso cref="System.Web.SessionState.HttpSessionState"/>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Session_Start(Object sender, EventArgs e)
		{
		
		}
		
		/// <summary>
		/// Called on every HTTP request before the session start event (above).
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
		
		}
		
		/// <summary>
		/// Called when the HTTP Application has finised processing a request. Any attepmt to change or add context information at this stage is futile.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Application_EndRequest(Object sender, EventArgs e)
		{
		
		}
		
		/// <summary>
		/// Last stage of authorisation process before the target handler is called.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
		
		}
		
		/// <summary>
		/// Called when an unhandled exception occurs during execution.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Application_Error(Object sender, EventArgs e)
		{
		
		}
		
		/// <summary>
		/// Called when a session terminates through either a time out or the user clicking a log out button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Session_End(Object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// Called when all instances of the HTTP Application are being destroyed because the application has ended. Note that Application_End is only guaranteed to run once.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Application_End(Object sender, EventArgs e)
		{
		
		}
			
		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		}
}
