using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the power-up counts, coins and prices in statics shared by every shop button and label;
/// the settings file holds seven lines, five power-up counts, the sound flag, then coins.
/// </summary>
public class buypowerups : MonoBehaviour
{
	/// <summary>
	/// Overwrites line n (1 to 7) of the settings file with valor; any other n rewrites the file
	/// unchanged.
	/// </summary>
	public static void writeData(int n, int valor)
	{
		string text = Application.persistentDataPath + "/marbles.cfg";
		string text2 = "0";
		// A new file starts with zero counts and coins and the sound flag on.
		if (!File.Exists(text))
		{
			StreamWriter streamWriter = File.CreateText(text);
			streamWriter.WriteLine(text2);
			streamWriter.WriteLine(text2);
			streamWriter.WriteLine(text2);
			streamWriter.WriteLine(text2);
			streamWriter.WriteLine(text2);
			streamWriter.WriteLine("1");
			streamWriter.WriteLine(text2);
			streamWriter.Close();
		}
		if (File.Exists(text))
		{
			StreamReader streamReader = File.OpenText(text);
			int num = int.Parse(streamReader.ReadLine());
			int num2 = int.Parse(streamReader.ReadLine());
			int num3 = int.Parse(streamReader.ReadLine());
			int num4 = int.Parse(streamReader.ReadLine());
			int num5 = int.Parse(streamReader.ReadLine());
			int num6 = int.Parse(streamReader.ReadLine());
			int num7 = int.Parse(streamReader.ReadLine());
			streamReader.Close();
			if (n == 1)
			{
				num = valor;
			}
			if (n == 2)
			{
				num2 = valor;
			}
			if (n == 3)
			{
				num3 = valor;
			}
			if (n == 4)
			{
				num4 = valor;
			}
			if (n == 5)
			{
				num5 = valor;
			}
			if (n == 6)
			{
				num6 = valor;
			}
			if (n == 7)
			{
				num7 = valor;
			}
			// CreateText truncates, so all seven lines must be written back or later reads fail on
			// a missing line.
			StreamWriter streamWriter2 = File.CreateText(text);
			streamWriter2.WriteLine(string.Empty + num);
			streamWriter2.WriteLine(string.Empty + num2);
			streamWriter2.WriteLine(string.Empty + num3);
			streamWriter2.WriteLine(string.Empty + num4);
			streamWriter2.WriteLine(string.Empty + num5);
			streamWriter2.WriteLine(string.Empty + num6);
			streamWriter2.WriteLine(string.Empty + num7);
			streamWriter2.Close();
		}
	}

	/// <summary>
	/// Spends one power-up of index n (0 to 4), never going below zero; n outside 0 to 4 throws on
	/// the array access.
	/// </summary>
	public static void gastaCarta(int n)
	{
		string text = Application.persistentDataPath + "/marbles.cfg";
		if (File.Exists(text))
		{
			StreamReader streamReader = File.OpenText(text);
			int num = int.Parse(streamReader.ReadLine());
			int num2 = int.Parse(streamReader.ReadLine());
			int num3 = int.Parse(streamReader.ReadLine());
			int num4 = int.Parse(streamReader.ReadLine());
			int num5 = int.Parse(streamReader.ReadLine());
			int num6 = int.Parse(streamReader.ReadLine());
			int num7 = int.Parse(streamReader.ReadLine());
			streamReader.Close();
			if (n == 0 && num > 0)
			{
				num--;
			}
			if (n == 1 && num2 > 0)
			{
				num2--;
			}
			if (n == 2 && num3 > 0)
			{
				num3--;
			}
			if (n == 3 && num4 > 0)
			{
				num4--;
			}
			if (n == 4 && num5 > 0)
			{
				num5--;
			}
			// Keeps the in-memory count in step with the file; this runs even when the file is
			// absent.
			if (buypowerups.powerup[n] > 0)
			{
				buypowerups.powerup[n]--;
			}
			StreamWriter streamWriter = File.CreateText(text);
			streamWriter.WriteLine(string.Empty + num);
			streamWriter.WriteLine(string.Empty + num2);
			streamWriter.WriteLine(string.Empty + num3);
			streamWriter.WriteLine(string.Empty + num4);
			streamWriter.WriteLine(string.Empty + num5);
			streamWriter.WriteLine(string.Empty + num6);
			streamWriter.WriteLine(string.Empty + num7);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Adds valor to the coins line; does nothing when the file does not exist yet.
	/// </summary>
	public static void sumaCoins(int valor)
	{
		string text = Application.persistentDataPath + "/marbles.cfg";
		if (File.Exists(text))
		{
			StreamReader streamReader = File.OpenText(text);
			int num = int.Parse(streamReader.ReadLine());
			int num2 = int.Parse(streamReader.ReadLine());
			int num3 = int.Parse(streamReader.ReadLine());
			int num4 = int.Parse(streamReader.ReadLine());
			int num5 = int.Parse(streamReader.ReadLine());
			int num6 = int.Parse(streamReader.ReadLine());
			int num7 = int.Parse(streamReader.ReadLine());
			streamReader.Close();
			num7 += valor;
			StreamWriter streamWriter = File.CreateText(text);
			streamWriter.WriteLine(string.Empty + num);
			streamWriter.WriteLine(string.Empty + num2);
			streamWriter.WriteLine(string.Empty + num3);
			streamWriter.WriteLine(string.Empty + num4);
			streamWriter.WriteLine(string.Empty + num5);
			streamWriter.WriteLine(string.Empty + num6);
			streamWriter.WriteLine(string.Empty + num7);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Throws if the file is missing, so writeData or another creator must run first.
	/// </summary>
	private void readData()
	{
		string text = Application.persistentDataPath + "/marbles.cfg";
		StreamReader streamReader = File.OpenText(text);
		buypowerups.powerup[0] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[1] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[2] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[3] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[4] = int.Parse(streamReader.ReadLine());
		// Skips the sound line so coins come from the seventh line.
		int.Parse(streamReader.ReadLine());
		buypowerups.coins = int.Parse(streamReader.ReadLine());
		streamReader.Close();
	}

	/// <summary>
	/// Returns the sound line, or 1 (on) when no file exists.
	/// </summary>
	public static int readSonidoData()
	{
		string text = Application.persistentDataPath + "/marbles.cfg";
		if (File.Exists(text))
		{
			StreamReader streamReader = File.OpenText(text);
			int num = int.Parse(streamReader.ReadLine());
			num = int.Parse(streamReader.ReadLine());
			num = int.Parse(streamReader.ReadLine());
			num = int.Parse(streamReader.ReadLine());
			num = int.Parse(streamReader.ReadLine());
			int result = int.Parse(streamReader.ReadLine());
			num = int.Parse(streamReader.ReadLine());
			streamReader.Close();
			return result;
		}
		return 1;
	}

	private void Start()
	{
		this.readData();
		buypowerups.powerupprice[0] = 100;
		buypowerups.powerupprice[1] = 250;
		buypowerups.powerupprice[2] = 100;
		buypowerups.powerupprice[3] = 200;
		buypowerups.powerupprice[4] = 100;
	}

	private void OnClick()
	{
		// cual is 1-based, so 1 to 5 maps to indexes 0 to 4.
		if (buypowerups.coins >= buypowerups.powerupprice[this.cual - 1])
		{
			buypowerups.powerup[this.cual - 1]++;
			buypowerups.coins -= buypowerups.powerupprice[this.cual - 1];
			// writeData takes the 1-based line number, so cual is passed as is.
			buypowerups.writeData(this.cual, buypowerups.powerup[this.cual - 1]);
			// Line 7 holds coins; two separate writes rewrite the file twice.
			buypowerups.writeData(7, buypowerups.coins);
		}
	}

	public static int coins;

	public int cual;

	public static int[] powerup = new int[5];

	public static int[] powerupprice = new int[5];
}
