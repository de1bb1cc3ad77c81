// Stand-in for the Unity 4 engine (UnityEngine): audio sources, clips and the microphone. Playing is timed, not
// heard: what sounded is kept for the host. The microphone is a 16-bit PCM WAV file that the host names.
// Output data is the playing clip resampled to 48 kHz; spectrum data is a windowed real FFT of it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		internal float[] data;
		internal int frequency = 44100;

		// blank art of a length, or samples at a rate
		internal AudioClip(string name, float length) { this.name = name; this.length = length; }

		internal AudioClip(string name, float[] samples, int frequency) : this(name, samples.Length / (float)frequency)
		{
			data = samples;
			this.frequency = frequency;
		}

		internal float Sample(double seconds)
		{
			if (data == null || seconds < 0) return 0;
			double at = seconds * frequency;
			int i = (int)at;
			if (i + 1 >= data.Length) return i < data.Length ? data[i] : 0;
			return (float)(data[i] + (data[i + 1] - data[i]) * (at - i));
		}
	}

	public class AudioSource : Behaviour
	{
		const int OutputRate = 48000;

		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		bool playing;
		float playStart, oneShotEnd;

		public bool isPlaying
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return false;
				return playing && clip && (loop || Host.realTime < playStart + clip.length) || Host.realTime < oneShotEnd;
			}
		}

		public void Play() { Play(0); }

		public void Play(ulong delay)
		{
			if (!enabled || !clip) return;
			playing = true;
			playStart = Host.realTime + delay / 44100f;
			Host.sounded.Add(new KeyValuePair<AudioSource, AudioClip>(this, clip));
		}

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (!enabled || !oneShot) return;
			oneShotEnd = Math.Max(oneShotEnd, Host.realTime + oneShot.length);
			Host.sounded.Add(new KeyValuePair<AudioSource, AudioClip>(this, oneShot));
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = 0;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			if (clip) Destroy(go, clip.length);
		}

		// the latest samples played, at the output rate, times volume
		public void GetOutputData(float[] samples, int channel)
		{
			double now = Host.realTime - playStart;
			bool on = isPlaying && playing && clip.data != null;
			for (int k = 0; k < samples.Length; k++)
			{
				double t = now - (samples.Length - 1 - k) / (double)OutputRate;
				if (on && loop && clip.length > 0) t %= clip.length;
				samples[k] = on ? clip.Sample(t) * volume : 0;
			}
		}

		// magnitudes of a real FFT of the latest 2N output samples after the window: bin i is i x 24000 / N Hz
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			int n = samples.Length * 2;
			float[] wave = new float[n];
			GetOutputData(wave, channel);
			double[] re = new double[n], im = new double[n];
			for (int i = 0; i < n; i++) re[i] = wave[i] * Window(window, i, n);
			Fft(re, im);
			for (int i = 0; i < samples.Length; i++) samples[i] = (float)(Math.Sqrt(re[i] * re[i] + im[i] * im[i]) / samples.Length);
		}

		static double Window(FFTWindow window, int i, int n)
		{
			double x = 2 * Math.PI * i / (n - 1);
			switch (window)
			{
				case FFTWindow.Triangle: return 1 - Math.Abs((i - (n - 1) / 2.0) / ((n - 1) / 2.0));
				case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(x);
				case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(x);
				case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
				case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
				default: return 1;
			}
		}

		// in-place radix-2 transform; n is a power of two
		static void Fft(double[] re, double[] im)
		{
			int n = re.Length;
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1) j ^= bit;
				j ^= bit;
				if (i < j)
				{
					(re[i], re[j]) = (re[j], re[i]);
					(im[i], im[j]) = (im[j], im[i]);
				}
			}
			for (int len = 2; len <= n; len <<= 1)
			{
				double angle = -2 * Math.PI / len;
				for (int i = 0; i < n; i += len)
					for (int k = 0; k < len / 2; k++)
					{
						double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
						int a = i + k, b = a + len / 2;
						double xr = re[b] * wr - im[b] * wi, xi = re[b] * wi + im[b] * wr;
						re[b] = re[a] - xr;
						im[b] = im[a] - xi;
						re[a] += xr;
						im[a] += xi;
					}
			}
		}
	}

	public static class Microphone
	{
		// one device, the host's WAV file or silence
		public static string[] devices { get { return new[] { "Microphone" }; } }

		// a clip of the host's WAV file at the asked rate; silence of the asked length when there is none
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			if (Host.microphone == null) return new AudioClip("Microphone", new float[lengthSec * frequency], frequency);
			int rate;
			float[] wav = ReadWav(Host.microphone, out rate);
			float[] resampled = new float[(int)((long)wav.Length * frequency / rate)];
			AudioClip source = new AudioClip("wav", wav, rate);
			for (int i = 0; i < resampled.Length; i++) resampled[i] = source.Sample(i / (double)frequency);
			return new AudioClip("Microphone", resampled, frequency);
		}

		public static int GetPosition(string deviceName) { return 1 + (int)(Host.realTime * 44100); }

		// 16-bit PCM, first channel
		static float[] ReadWav(string path, out int rate)
		{
			using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
			{
				if (new string(r.ReadChars(4)) != "RIFF") throw new InvalidDataException("not a WAV file: " + path);
				r.ReadInt32();
				if (new string(r.ReadChars(4)) != "WAVE") throw new InvalidDataException("not a WAV file: " + path);
				int channels = 1;
				rate = 44100;
				while (true)
				{
					string id = new string(r.ReadChars(4));
					int size = r.ReadInt32();
					if (id == "fmt ")
					{
						byte[] fmt = r.ReadBytes(size);
						channels = BitConverter.ToInt16(fmt, 2);
						rate = BitConverter.ToInt32(fmt, 4);
						if (BitConverter.ToInt16(fmt, 0) != 1 || BitConverter.ToInt16(fmt, 14) != 16)
							throw new InvalidDataException("not 16-bit PCM: " + path);
					}
					else if (id == "data")
					{
						int count = size / 2 / channels;
						float[] samples = new float[count];
						for (int i = 0; i < count; i++)
						{
							samples[i] = r.ReadInt16() / 32768f;
							for (int c = 1; c < channels; c++) r.ReadInt16();
						}
						return samples;
					}
					else r.ReadBytes(size + (size & 1));
				}
			}
		}
	}
}
