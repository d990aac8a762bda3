/*
 * End-to-end tests that start the site once as a shared fixture and drive its pages over HTTP, as
 * a browser would. Each test builds its own cookie-keeping client, so it starts with a fresh
 * session; the helpers chain page visits in the order the site expects: choose files, set
 * parameters and run, then view or choose clusters. Postbacks copy the page's hidden state from
 * the last HTML fetched, so each Post needs the HTML of the page it posts to. Some tests also
 * inspect the server's open file handles to check that the database and result files are released
 * after a request.
 */
namespace renneza.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.Http;
	using System.Text.RegularExpressions;
	using System.Threading;
	using Xunit;

	/// <summary>Starts the site with host/serve.sh on 127.0.0.1:18080 and stops it after the tests.</summary>
	public class Site : IDisposable
	{
		public const string Url = "http://127.0.0.1:18080/";
		public readonly string Root;
		private readonly Process server;

		public Site()
		{
			// Walks up from the test binaries' folder until it reaches the directory holding
			// host/serve.sh, which is used as the repository root.
			Root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(Root, "host", "serve.sh")))
				Root = Path.GetDirectoryName(Root);
			server = Process.Start(new ProcessStartInfo("bash", "host/serve.sh 18080") { WorkingDirectory = Root });
			// Polls the home page up to 120 times, 500 ms apart, so the server gets about a minute
			// to come up.
			using (HttpClient client = new HttpClient())
				for (int i = 0; i < 120; i++)
				{
					try
					{
						if (client.GetAsync(Url + "default.aspx").Result.StatusCode == HttpStatusCode.OK)
							return;
					}
					catch (AggregateException) { }
					Thread.Sleep(500);
				}
			throw new Exception("the site did not start");
		}

		public void Dispose()
		{
			// Kill(true) ends the whole process tree, including the Mono server that the script
			// started.
			server.Kill(true);
		}

		/// <summary>The files that the site's Mono process holds open.</summary>
		public IEnumerable<string> OpenFiles()
		{
			// Single throws unless exactly one mono process has ":18081" on its command line.
			Process mono = Process.GetProcessesByName("mono").Single(p => File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(":18081"));
			// Each entry under /proc/<pid>/fd is a link to an open file; an entry without a link
			// target gives an empty string.
			return Directory.GetFiles("/proc/" + mono.Id + "/fd").Select(fd => new FileInfo(fd).LinkTarget ?? "");
		}
	}

	public class SiteTests : IClassFixture<Site>
	{
		private readonly Site site;
		/// <summary>
		/// The cookie container keeps the session cookie, so later requests in the same test see
		/// the state that earlier pages stored.
		/// </summary>
		private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site.Url) };

		public SiteTests(Site site)
		{
			this.site = site;
		}

		private (string html, string path) Get(string path)
		{
			HttpResponseMessage response = client.GetAsync(path).Result;
			// The request URI is that of the final request after any redirects, so callers can
			// assert which page they landed on.
			return (response.Content.ReadAsStringAsync().Result, response.RequestMessage.RequestUri.AbsolutePath);
		}

		/// <summary>Posts the page's form back as a browser does: its hidden state, the fields and the files.</summary>
		private (string html, string path) Post(string path, string html, Dictionary<string, string> fields, params (string field, string fileName, string content)[] files)
		{
			MultipartFormDataContent form = new MultipartFormDataContent();
			// The pattern relies on the name, id and value attributes appearing in that order;
			// without these fields the postback would not be handled as the page's own.
			foreach (Match hidden in Regex.Matches(html, "name=\"(__VIEWSTATE|__EVENTVALIDATION)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				form.Add(new StringContent(hidden.Groups[2].Value), hidden.Groups[1].Value);
			foreach (KeyValuePair<string, string> field in fields)
				form.Add(new StringContent(field.Value), field.Key);
			foreach (var file in files)
				form.Add(new StringContent(file.content), file.field, file.fileName);
			HttpResponseMessage response = client.PostAsync(path, form).Result;
			return (response.Content.ReadAsStringAsync().Result, response.RequestMessage.RequestUri.AbsolutePath);
		}

		/// <summary>Runs SCSC on the parameters page with the given number of clusters.</summary>
		private (string html, string path) Run(string clusterNum)
		{
			string html = Get("paramSetting.aspx").html;
			// The ctl01 row holds clusterNum and the ctl02 row holds maxIteration, which is fixed
			// at 100 here.
			return Post("paramSetting.aspx", html, new Dictionary<string, string> { { "Datagrid1$ctl01$TextBox2", clusterNum }, { "Datagrid1$ctl02$TextBox2", "100" }, { "Button2", "Run" } });
		}

		/// <summary>Ticks the given cluster's checkbox (from 0) on the results page and asks for the chosen clusters.</summary>
		private (string html, string path) Choose(string results, int cluster)
		{
			// Checkboxes are counted in page order, so index 1 selects the second cluster's box.
			string box = Regex.Matches(results, "name=\"(ResultGrid\\$ctl\\d+\\$checkbox1)\"")[cluster].Groups[1].Value;
			return Post("showResults.aspx", results, new Dictionary<string, string> { { box, "on" }, { "Button1", "x" } });
		}

		private (string html, string path) UseDefaultFiles()
		{
			return Post("fileSetting.aspx", Get("fileSetting.aspx").html, new Dictionary<string, string> { { "Button1", "x" } });
		}

		/// <summary>The result grid's clusters: the second column (the fly gene) of each row, cut at the separator rows.</summary>
		private static List<List<string>> Clusters(string html)
		{
			// The list starts with one empty cluster, so rows that come before the first separator
			// still have a list to go into.
			List<List<string>> clusters = new List<List<string>> { new List<string>() };
			string grid = html.Substring(html.IndexOf("id=\"ResultGrid\""));
			// Only the text up to the grid's first closing table tag is searched, and the header
			// row is skipped.
			foreach (Match row in Regex.Matches(grid.Substring(0, grid.IndexOf("</table>")), "<tr>(.*?)</tr>", RegexOptions.Singleline).Skip(1))
			{
				string[] cells = Regex.Matches(row.Groups[1].Value, "<td>(.*?)</td>").Select(m => m.Groups[1].Value).ToArray();
				if (cells[1] == "seperator")
					clusters.Add(new List<string>());
				else
					clusters.Last().Add(cells[1]);
			}
			return clusters;
		}

		/// <summary>
		/// The fly genes that are expected to appear in the result grid when the default files are
		/// used.
		/// </summary>
		private static readonly string[] FlyGenes = { "Sod1", "Cat", "Gpx1", "Trx-2", "foxo", "Sir2", "Tor", "InR", "Hsp70Aa", "Hsp27", "dj-1beta", "Sesn" };

		[Fact]
		public void HomeListsScscWithItsLinks()
		{
			string html = Get("default.aspx").html;
			Assert.Contains("href=\"fileSetting.aspx?algorithmName=SCSC\"", html);
			Assert.Contains("href=\"algorithmDesc.aspx?algorithmName=SCSC\"", html);
		}

		[Fact]
		public void DescriptionLinkReachesScscPage()
		{
			var page = Get("algorithmDesc.aspx?algorithmName=SCSC");
			Assert.Equal("/tools/SCSC.html", page.path);
			Assert.Contains("clusterNum", page.html);
		}

		[Fact]
		public void ParamSettingWithoutSessionGoesToErrorPageThatLeadsHomeAndToHelp()
		{
			var page = Get("paramSetting.aspx");
			Assert.Equal("/error.aspx", page.path);
			Assert.Contains("id=\"HyperLink1\" href=\"default.aspx\"", page.html);
			Assert.Contains("id=\"HyperLink_Help\" href=\"help.aspx\"", page.html);
			Assert.Contains("run the algorithm", Get("help.aspx").html);
		}

		[Fact]
		public void DefaultFilesLeadToParametersShowingBothDefaults()
		{
			var page = UseDefaultFiles();
			Assert.Equal("/paramSetting.aspx", page.path);
			Assert.Matches("clusterNum</td><td>1</td><td>20</td>.*value=\"3\" name=\"Datagrid1\\$ctl01\\$TextBox2\"", page.html);
			Assert.Matches("maxIteration</td><td>1</td><td>1000</td>.*value=\"100\" name=\"Datagrid1\\$ctl02\\$TextBox2\"", page.html);
		}

		[Fact]
		public void RowWithoutFileReturnsToFileSetting()
		{
			string html = Get("fileSetting.aspx").html;
			var page = Post("fileSetting.aspx", html, new Dictionary<string, string> { { "BNext", "x" } }, ("Datagrid2$ctl01$input2", "a.txt", "gene\tc1\nA\t1\n"));
			Assert.Equal("/fileSetting.aspx", page.path);
			// The database file must not stay open after the request, even though the upload was
			// turned back.
			Assert.DoesNotContain(site.OpenFiles(), f => f.EndsWith("algorithms.mdb"));
		}

		[Fact]
		public void FileOver4MbShowsLabel3()
		{
			string html = Get("fileSetting.aspx").html;
			Assert.DoesNotContain("id=\"Label3\"", html);
			// 4194305 bytes is 4 × 1024 × 1024 + 1, one byte over 4 MiB.
			var page = Post("fileSetting.aspx", html, new Dictionary<string, string> { { "BNext", "x" } }, ("Datagrid2$ctl01$input2", "big.txt", new string('1', 4194305)));
			Assert.Equal("/fileSetting.aspx", page.path);
			Assert.Contains("id=\"Label3\"", page.html);
		}

		[Fact]
		public void RunWithDefaultFilesShowsTwoClustersOfTheDefaultGenes()
		{
			UseDefaultFiles();
			var page = Run("2");
			Assert.Equal("/showResults.aspx", page.path);
			List<List<string>> clusters = Clusters(page.html);
			Assert.Equal(2, clusters.Count);
			// Both sides are sorted, so this checks only that each default gene appears once, not
			// which cluster it falls in.
			Assert.Equal(FlyGenes.OrderBy(g => g), clusters.SelectMany(c => c).OrderBy(g => g));
			Assert.Equal(2, Regex.Matches(page.html, "type=\"checkbox\"").Count);
			Assert.DoesNotContain("id=\"Label1\"", page.html);
			string download = Regex.Match(page.html, "id=\"HyperLinkDownLoad\" href=\"([^\"]*)\"").Groups[1].Value;
			// The header line is 2, then the human and fly condition counts, so the default files
			// have 4 and 3 conditions.
			Assert.StartsWith("2\t4\t3\n", Get(download).html);
			Assert.DoesNotContain(site.OpenFiles(), f => f.EndsWith("algorithms.mdb"));
		}

		[Fact]
		public void ChosenClusterAloneIsShownAndDrawn()
		{
			UseDefaultFiles();
			string html = Run("3").html;
			List<string> chosen = Clusters(html)[1];
			var page = Choose(html, 1);
			Assert.Equal("/showPartialResults.aspx", page.path);
			// Empty lists, such as the leading one when the grid starts with a separator, are
			// dropped before the comparison.
			Assert.Equal(new[] { chosen }, Clusters(page.html).Where(c => c.Count > 0));
			string map = Get("visualization.aspx").html;
			// The heat map has one row per gene, so its row count shows that only the chosen
			// cluster was drawn.
			Assert.Equal(chosen.Count, Regex.Matches(map, "<tr><td nowrap>").Count);
		}

		[Fact]
		public void HeatMapColoursTheCellsSavesACopyAndSwitchesColours()
		{
			UseDefaultFiles();
			Run("2");
			string html = Get("visualization.aspx").html;
			Assert.Contains("Heat map for SCSC", html);
			Assert.DoesNotContain(site.OpenFiles(), f => f.Contains("/Result/"));
			Assert.Equal(FlyGenes.Length, Regex.Matches(html, "<tr><td nowrap>").Count);
			string[] colours = Regex.Matches(html, "BACKGROUND-COLOR:(#[0-9a-f]{6})").Select(m => m.Groups[1].Value).ToArray();
			// More than five distinct colours shows that the cells are shaded by value and not all
			// painted alike.
			Assert.True(colours.Distinct().Count() > 5);
			string saved = Regex.Match(html, "id=\"HyperLinkHeatmap\" href=\"([^\"]*)\"").Groups[1].Value;
			Assert.Equal(FlyGenes.Length, Regex.Matches(Get(saved).html, "<tr><td nowrap>").Count);
			string switched = Post("visualization.aspx", html, new Dictionary<string, string> { { "Button1", "x" } }).html;
			string[] switchedColours = Regex.Matches(switched, "BACKGROUND-COLOR:(#[0-9a-f]{6})").Select(m => m.Groups[1].Value).ToArray();
			Assert.Equal(colours.Length, switchedColours.Length);
			// Switching the scheme keeps the same cells but changes at least one colour.
			Assert.NotEqual(colours, switchedColours);
		}

		[Fact]
		public void UploadedFilesAreSavedUnderDataAndClustered()
		{
			// A fresh name per run keeps files saved by earlier runs from matching the search
			// below.
			string name = Guid.NewGuid().ToString("N");
			string html = Get("fileSetting.aspx").html;
			var page = Post("fileSetting.aspx", html, new Dictionary<string, string> { { "BNext", "x" } },
				("Datagrid2$ctl01$input2", "h" + name + ".txt", "hgene\ta\tb\tc\td\nH1\t1\t2\t3\t4\nH2\t1\t2\t3\t5\nH3\t4\t3\t2\t1\nH4\t5\t3\t2\t1\n"),
				("Datagrid2$ctl02$input2", "f" + name + ".txt", "fgene\tx\ty\tz\nF1\t1\t2\t3\nF2&3\t1\tNA\t4\nF3\t3\t2\t1\nF4\t4\t2\t1\n"),
				("Datagrid2$ctl03$input2", "p" + name + ".tsv", "H1\tF1\nH2\tF2&3\nH3\tF3\nH4\tF4\n"));
			Assert.Equal("/paramSetting.aspx", page.path);
			// Stored as text whatever the upload's extension, so that the server never runs it.
			Assert.Single(Directory.GetFiles(Path.Combine(site.Root, "src", "Data"), "input_SCSC_*_p" + name + ".txt"));
			string results = Run("2").html;
			List<List<string>> clusters = Clusters(results);
			// H1 and H2 rise while H3 and H4 fall, and F1 and F2&3 rise while F3 and F4 fall.
			// F2&3's values 1, NA, 4 standardize to −1, NaN, 1, and its NA is left out of the
			// distances, so two clusters split the pairs this way. The "&" comes back
			// HTML-encoded, and sorting by first gene removes any dependence on cluster order.
			Assert.Equal(new[] { new List<string> { "F1", "F2&amp;3" }, new List<string> { "F3", "F4" } }, clusters.OrderBy(c => c[0]));
			var chosen = Choose(results, 0);
			// Choosing the first checkbox must show exactly the grid's first cluster, which is
			// taken before sorting.
			Assert.Equal(new[] { clusters[0] }, Clusters(chosen.html).Where(c => c.Count > 0));
		}
	}
}
