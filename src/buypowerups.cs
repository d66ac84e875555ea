/*
 * Keeps a seven-line integer file, marbles.cfg in the persistent data path, in step with static
 * in-memory counts of five powerups and coins. Each static writer reads all seven lines, changes
 * one value, and rewrites the whole file in the same line order. Start loads the file into powerup
 * and coins and sets the five prices. OnClick spends coins on the powerup numbered cual and writes
 * both changed values back. The sixth line, sonido, is read only by readSonidoData and changed
 * only through writeData.
 */
using System.IO;
using UnityEngine;

public class buypowerups : MonoBehaviour
{
	/// <summary>
	/// n picks the line to overwrite, counting from 1: 1-5 are powerups, 6 is sonido and 7 is the
	/// coin line. Any other n rewrites the file unchanged.
	/// </summary>
	public static void writeData(int n, int valor)
	{
		string _filePath = Application.persistentDataPath + "/marbles.cfg";
		if (!File.Exists(_filePath))
		{
			StreamWriter streamWriter = File.CreateText(_filePath);
			streamWriter.WriteLine("0");
			streamWriter.WriteLine("0");
			streamWriter.WriteLine("0");
			streamWriter.WriteLine("0");
			streamWriter.WriteLine("0");
			streamWriter.WriteLine("1");
			streamWriter.WriteLine("0");
			streamWriter.Close();
		}
		if (File.Exists(_filePath))
		{
			StreamReader streamReader = File.OpenText(_filePath);
			int cannon = int.Parse(streamReader.ReadLine());
			int forcefield = int.Parse(streamReader.ReadLine());
			int bomb = int.Parse(streamReader.ReadLine());
			int ninja = int.Parse(streamReader.ReadLine());
			int hammer = int.Parse(streamReader.ReadLine());
			int sonido = int.Parse(streamReader.ReadLine());
			int monedas = int.Parse(streamReader.ReadLine());
			streamReader.Close();
			if (n == 1)
			{
				cannon = valor;
			}
			if (n == 2)
			{
				forcefield = valor;
			}
			if (n == 3)
			{
				bomb = valor;
			}
			if (n == 4)
			{
				ninja = valor;
			}
			if (n == 5)
			{
				hammer = valor;
			}
			if (n == 6)
			{
				sonido = valor;
			}
			if (n == 7)
			{
				monedas = valor;
			}
			// File.CreateText truncates the file, so all seven values are written back, not just
			// the changed one.
			StreamWriter streamWriter = File.CreateText(_filePath);
			streamWriter.WriteLine(cannon);
			streamWriter.WriteLine(forcefield);
			streamWriter.WriteLine(bomb);
			streamWriter.WriteLine(ninja);
			streamWriter.WriteLine(hammer);
			streamWriter.WriteLine(sonido);
			streamWriter.WriteLine(monedas);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Takes one from powerup n, counting from 0 unlike writeData, both in the file and in memory,
	/// and never goes below zero. Nothing changes when the file is absent.
	/// </summary>
	public static void gastaCarta(int n)
	{
		string _filePath = Application.persistentDataPath + "/marbles.cfg";
		if (File.Exists(_filePath))
		{
			StreamReader streamReader = File.OpenText(_filePath);
			int cannon = int.Parse(streamReader.ReadLine());
			int forcefield = int.Parse(streamReader.ReadLine());
			int bomb = int.Parse(streamReader.ReadLine());
			int ninja = int.Parse(streamReader.ReadLine());
			int hammer = int.Parse(streamReader.ReadLine());
			int sonido = int.Parse(streamReader.ReadLine());
			int monedas = int.Parse(streamReader.ReadLine());
			streamReader.Close();
			if (n == 0 && cannon > 0)
			{
				cannon--;
			}
			if (n == 1 && forcefield > 0)
			{
				forcefield--;
			}
			if (n == 2 && bomb > 0)
			{
				bomb--;
			}
			if (n == 3 && ninja > 0)
			{
				ninja--;
			}
			if (n == 4 && hammer > 0)
			{
				hammer--;
			}
			// Keeps the in-memory count in step with the file.
			if (buypowerups.powerup[n] > 0)
			{
				buypowerups.powerup[n]--;
			}
			StreamWriter streamWriter = File.CreateText(_filePath);
			streamWriter.WriteLine(cannon);
			streamWriter.WriteLine(forcefield);
			streamWriter.WriteLine(bomb);
			streamWriter.WriteLine(ninja);
			streamWriter.WriteLine(hammer);
			streamWriter.WriteLine(sonido);
			streamWriter.WriteLine(monedas);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Adds valor to the seventh line only; the static coins field is not updated here.
	/// </summary>
	public static void sumaCoins(int valor)
	{
		string _filePath = Application.persistentDataPath + "/marbles.cfg";
		if (File.Exists(_filePath))
		{
			StreamReader streamReader = File.OpenText(_filePath);
			int cannon = int.Parse(streamReader.ReadLine());
			int forcefield = int.Parse(streamReader.ReadLine());
			int bomb = int.Parse(streamReader.ReadLine());
			int ninja = int.Parse(streamReader.ReadLine());
			int hammer = int.Parse(streamReader.ReadLine());
			int sonido = int.Parse(streamReader.ReadLine());
			int monedas = int.Parse(streamReader.ReadLine());
			streamReader.Close();
			monedas += valor;
			StreamWriter streamWriter = File.CreateText(_filePath);
			streamWriter.WriteLine(cannon);
			streamWriter.WriteLine(forcefield);
			streamWriter.WriteLine(bomb);
			streamWriter.WriteLine(ninja);
			streamWriter.WriteLine(hammer);
			streamWriter.WriteLine(sonido);
			streamWriter.WriteLine(monedas);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Loads the first five lines into powerup and the seventh into coins; the sixth is parsed and
	/// dropped so that the reader moves past it.
	/// </summary>
	private void readData()
	{
		string _filePath = Application.persistentDataPath + "/marbles.cfg";
		StreamReader streamReader = File.OpenText(_filePath);
		buypowerups.powerup[0] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[1] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[2] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[3] = int.Parse(streamReader.ReadLine());
		buypowerups.powerup[4] = int.Parse(streamReader.ReadLine());
		int.Parse(streamReader.ReadLine());
		buypowerups.coins = int.Parse(streamReader.ReadLine());
		streamReader.Close();
	}

	/// <summary>
	/// Returns the sixth line, or 1 when there is no file, which matches the default that writeData
	/// creates.
	/// </summary>
	public static int readSonidoData()
	{
		string _filePath = Application.persistentDataPath + "/marbles.cfg";
		if (File.Exists(_filePath))
		{
			StreamReader streamReader = File.OpenText(_filePath);
			int.Parse(streamReader.ReadLine());
			int.Parse(streamReader.ReadLine());
			int.Parse(streamReader.ReadLine());
			int.Parse(streamReader.ReadLine());
			int.Parse(streamReader.ReadLine());
			int sonido = int.Parse(streamReader.ReadLine());
			int.Parse(streamReader.ReadLine());
			streamReader.Close();
			return sonido;
		}
		return 1;
	}

	private void Start()
	{
		this.readData();
		// Prices are indexed like powerup, from 0, so cual 2 costs powerupprice[1] = 250.
		buypowerups.powerupprice[0] = 100;
		buypowerups.powerupprice[1] = 250;
		buypowerups.powerupprice[2] = 100;
		buypowerups.powerupprice[3] = 200;
		buypowerups.powerupprice[4] = 100;
	}

	private void OnClick()
	{
		if (buypowerups.coins >= buypowerups.powerupprice[this.cual - 1])
		{
			buypowerups.powerup[this.cual - 1]++;
			buypowerups.coins -= buypowerups.powerupprice[this.cual - 1];
			buypowerups.writeData(this.cual, buypowerups.powerup[this.cual - 1]);
			buypowerups.writeData(7, buypowerups.coins);
		}
	}

	public static int coins;

	/// <summary>
	/// Set per instance; selects the powerup, counting from 1.
	/// </summary>
	public int cual;

	public static int[] powerup = new int[5];

	public static int[] powerupprice = new int[5];
}
