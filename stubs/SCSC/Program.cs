// Stand-in for the SCSC cross-species clustering program, which can't be had here. It reads the
// parameter file named by its one argument (lines "name = value"; paths relative to tools/),
// joins each orthologous gene pair's human and fly expression values, clusters the pairs with
// k-means on the values standardized within each species' part of the row (NA left out), and
// writes the k_by_k_output_clusters file in the layout that the result pages read.
namespace SCSC
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;

	public class Program
	{
		public static void Main(string[] args)
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(args[0]))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					param[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}

			string[] hmHeader, msHeader;
			Dictionary<string, string[]> hm = ReadExpression(param["inputFile_hm"], out hmHeader);
			Dictionary<string, string[]> ms = ReadExpression(param["inputFile_ms"], out msHeader);
			int clusterNum = (int)double.Parse(param["clusterNum"], CultureInfo.InvariantCulture);
			int maxIteration = (int)double.Parse(param["maxIteration"], CultureInfo.InvariantCulture);

			List<string> rows = new List<string>();
			List<double[]> points = new List<double[]>();
			foreach (string line in File.ReadAllLines(param["genePairFile"]))
			{
				string[] pair = line.Split('\t');
				if (pair.Length < 2 || !hm.ContainsKey(pair[0] = pair[0].Trim()) || !ms.ContainsKey(pair[1] = pair[1].Trim()))
					continue;
				string[] hmValues = hm[pair[0]], msValues = ms[pair[1]];
				rows.Add(pair[0] + "\t" + pair[1] + "\t" + string.Join("\t", hmValues) + "\t" + string.Join("\t", msValues));
				List<double> point = new List<double>(Standardize(hmValues));
				point.AddRange(Standardize(msValues));
				points.Add(point.ToArray());
			}

			int[] cluster = KMeans(points, clusterNum, maxIteration);

			using (StreamWriter sw = new StreamWriter(param["k_by_k_output_clusters"]))
			{
				sw.WriteLine("2\t" + (hmHeader.Length - 1) + "\t" + (msHeader.Length - 1));
				sw.WriteLine(hmHeader[0] + "\t" + msHeader[0] + "\t" + string.Join("\t", hmHeader, 1, hmHeader.Length - 1) + "\t" + string.Join("\t", msHeader, 1, msHeader.Length - 1));
				bool written = false;
				for (int c = 0; c < clusterNum; c++)
				{
					bool started = false;
					for (int i = 0; i < rows.Count; i++)
						if (cluster[i] == c)
						{
							if (!started && written)
								sw.WriteLine("NONE");
							started = written = true;
							sw.WriteLine(rows[i]);
						}
				}
			}
		}

		/// <summary>
		/// Reads a tab-separated expression file: a header line, then a gene and one value per
		/// condition a line. Returns each gene's values, NA where a value is missing.
		/// </summary>
		private static Dictionary<string, string[]> ReadExpression(string file, out string[] header)
		{
			string[] lines = File.ReadAllLines(file);
			header = lines[0].TrimEnd().Split('\t');
			Dictionary<string, string[]> genes = new Dictionary<string, string[]>();
			for (int l = 1; l < lines.Length; l++)
			{
				string[] fields = lines[l].TrimEnd().Split('\t');
				if (fields[0].Trim().Length == 0)
					continue;
				string[] values = new string[header.Length - 1];
				for (int i = 0; i < values.Length; i++)
					values[i] = i + 1 < fields.Length && fields[i + 1].Trim().Length > 0 ? fields[i + 1].Trim() : "NA";
				genes[fields[0].Trim()] = values;
			}
			return genes;
		}

		/// <summary>(x - mean) / deviation over the values that are not NA; NA gives NaN.</summary>
		private static double[] Standardize(string[] values)
		{
			double[] x = new double[values.Length];
			double sum = 0, sumSquare = 0;
			int count = 0;
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] == "NA" || !double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x[i]))
				{
					x[i] = double.NaN;
					continue;
				}
				sum += x[i];
				sumSquare += x[i] * x[i];
				count++;
			}
			double mean = sum / count;
			double deviation = Math.Sqrt(Math.Max(sumSquare / count - mean * mean, 0));
			for (int i = 0; i < x.Length; i++)
				if (!double.IsNaN(x[i]))
					x[i] = deviation > 0 ? (x[i] - mean) / deviation : 0;
			return x;
		}

		/// <summary>Mean squared difference over the values that both points have.</summary>
		private static double Distance(double[] a, double[] b)
		{
			double sum = 0;
			int count = 0;
			for (int i = 0; i < a.Length; i++)
				if (!double.IsNaN(a[i]) && !double.IsNaN(b[i]))
				{
					sum += (a[i] - b[i]) * (a[i] - b[i]);
					count++;
				}
			return count > 0 ? sum / count : double.MaxValue;
		}

		/// <summary>
		/// k-means in at most maxIteration rounds, started from the first point and then each
		/// point farthest from the centres chosen so far. Returns each point's cluster.
		/// </summary>
		private static int[] KMeans(List<double[]> points, int k, int maxIteration)
		{
			int[] cluster = new int[points.Count];
			List<double[]> centres = new List<double[]>();
			if (points.Count > 0)
				centres.Add(points[0]);
			while (centres.Count < Math.Min(k, points.Count))
			{
				int farthest = 0;
				double farthestDistance = -1;
				for (int i = 0; i < points.Count; i++)
				{
					double d = Distance(points[i], centres[Nearest(points[i], centres)]);
					if (d > farthestDistance)
					{
						farthest = i;
						farthestDistance = d;
					}
				}
				centres.Add(points[farthest]);
			}

			for (int round = 0; round < maxIteration && centres.Count > 0; round++)
			{
				bool changed = round == 0;
				for (int i = 0; i < points.Count; i++)
				{
					int c = Nearest(points[i], centres);
					changed |= c != cluster[i];
					cluster[i] = c;
				}
				if (!changed)
					break;
				for (int c = 0; c < centres.Count; c++)
				{
					double[] centre = new double[points[0].Length];
					for (int d = 0; d < centre.Length; d++)
					{
						double sum = 0;
						int count = 0;
						for (int i = 0; i < points.Count; i++)
							if (cluster[i] == c && !double.IsNaN(points[i][d]))
							{
								sum += points[i][d];
								count++;
							}
						centre[d] = count > 0 ? sum / count : double.NaN;
					}
					centres[c] = centre;
				}
			}
			return cluster;
		}

		private static int Nearest(double[] point, List<double[]> centres)
		{
			int nearest = 0;
			double nearestDistance = Distance(point, centres[0]);
			for (int c = 1; c < centres.Count; c++)
			{
				double d = Distance(point, centres[c]);
				if (d < nearestDistance)
				{
					nearest = c;
					nearestDistance = d;
				}
			}
			return nearest;
		}
	}
}
