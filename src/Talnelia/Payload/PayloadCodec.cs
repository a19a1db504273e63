using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;

namespace Talnelia.Payload {
	/// <summary>
	/// A manager for encrypted and compressed resources.
	/// </summary>
	internal class PayloadCodec {
		/// <summary>
		/// Both shared streams are static and cleared at the start of every decode, so concurrent
		/// decodes must hold this lock.
		/// </summary>
		private static readonly object lockObject; // thread-safety lock object

		private static readonly int decryptedCapacity;
		private static readonly int decompressedCapacity;

		private static readonly MemoryStream decryptedStream; // temporary decrypted stream
		private static readonly MemoryStream decompressedStream; // temporary decompressed stream

		private static readonly byte payloadKind;

		/// <summary>
		/// Static constructor. Initializes the shared streams and the lock.
		/// </summary>
		static PayloadCodec() {

			// initialize decrypted and decompressed streams
			decryptedStream = null;
			decompressedStream = null;

			// initialize expected stream lengths for an optimized speed
			decryptedCapacity = Int32.MaxValue;
			decompressedCapacity = 768000;

			// initialize decrypted stream(s)
			decryptedStream = new MemoryStream(0);

			// initialize decompressed stream(s)
			decompressedStream = new MemoryStream(0);

			// initialize lock
			lockObject = new Object();
		}

		public PayloadCodec() {
		}

		/// <summary>
		/// Returns the simple name of an assembly (the part of its full name before the first comma).
		/// </summary>
		/// <param name="assembly">An assembly.</param>
		/// <returns></returns>
		private static string GetAssemblyName(Assembly assembly) {

			// get assembly full name
			String fullName;
			fullName = assembly.FullName;

			// cut off everything after the simple name
			int index;
			index = fullName.IndexOf(',');
			if (index >= 0)
				fullName = fullName.Substring(0, index);

			return fullName;
		}

		/// <summary>
		/// Returns a new resource decryption key (or null if failed).
		/// Depends on an assembly public key token.
		/// </summary>
		/// <param name="assembly">An assembly.</param>
		/// <returns></returns>
		private static byte[] GetKeyFromPublicKeyToken(Assembly assembly) {

			try {
				// get assembly full name (to extract a public key token from)
				String fullName;
				fullName = assembly.FullName;

				// extract public key token
				int index;
				// Both casings are tried; with neither present, or with a token of "null", no key
				// is derived.
				index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0)
					index = fullName.IndexOf("publickeytoken=");
				if (index < 0)
					return null;
				else {
					// extract token
					index += 15;
					// An unsigned assembly shows "PublicKeyToken=null", so a leading n means there
					// is nothing to parse.
					if (fullName[index] == 'n' || fullName[index] == 'N')
						return null;
					// A token is 16 hex digits; a shorter tail makes Substring throw, which the
					// catch turns into null.
					String tokenText = fullName.Substring(index, 16);
					long tokenValue = Int64.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);

					byte[] keyBytes = BitConverter.GetBytes(tokenValue);
					// BitConverter gives machine order; on little-endian machines reversing puts
					// the bytes in written order, so "0123456789abcdef" gives 01 23 45 67 89 AB CD
					// EF.
					Array.Reverse(keyBytes);
					return keyBytes;
				}

			} catch {
				return null;
			}
		}

		/// <summary>
		/// Decrypts and decompresses an encrypted and compressed stream and returns its memory content.
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		internal static byte[] DecodeSynchronized(Stream stream) {
			// Serializes use of the shared streams; a direct call to DecodePayload does not take
			// this lock.
			lock(lockObject) {
				return DecodePayload(97, stream);
			}
		}

		/// <summary>
		/// Decrypts and decompresses an encrypted and compressed data and returns its memory content.
		/// Falls back to an unsynchronized decoding if the synchronized one fails.
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		internal static byte[] DecodeWithFallback(long kind, Stream stream) {
			try {
				return DecodeSynchronized(stream);
			} catch {
				return DecodePayload(97, stream);
			}
		}

		/// <summary>
		/// Decrypts and decompresses an encrypted and compressed data and returns its memory content.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		internal static byte[] DecodePayload(long kind, Object data) {

			// get data streawm
			Stream inputStream = data as Stream;
			Stream dataStream = inputStream;

			// select a source memory stream
			MemoryStream resultStream = null;

			// ignore version
			for (int index = 1; index < 4; index++)
				inputStream.ReadByte();

			// read flags
			ushort flags = (ushort)inputStream.ReadByte();
			// The header is three version bytes, then one flag byte stored inverted. A stored 0xF5
			// inverts to 0x0A, setting both 0x2 (encrypted) and 0x8 (compressed). At end of stream
			// ReadByte gives -1, which inverts to no flags.
			flags = (ushort)~flags;

			// check if stream is encrypted
			if (((int)flags & 0x2) != 0) {

				// create key source
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();

				// initialize decryption algorithm
				byte[] iv = new byte[8];
				// After the flag byte, an encrypted payload holds an 8-byte IV, an 8-byte key,
				// then ciphertext running to the end of the stream.
				int ivRead = inputStream.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				int keyRead = inputStream.Read(key, 0, 8);

				// check if the stored key is empty
				bool isEmptyKey = true;
				// An all-zero stored key means the key is taken from the executing assembly's
				// public key token instead.
				foreach (byte keyByte in key)
					if (keyByte != 0) {
						isEmptyKey = false;
						break;
					}
				// set contextual key
				if (isEmptyKey)
					key = GetKeyFromPublicKeyToken(Assembly.GetExecutingAssembly());
				des.Key = key;

				// size decrypted stream if it is not yet initialized
				if (decryptedStream == null) {
					if (decryptedCapacity == Int32.MaxValue)
						decryptedStream.Capacity = (int)inputStream.Length;
					else
						decryptedStream.Capacity = decryptedCapacity;
				}
				// SetLength(0) discards bytes left over from a longer previous payload.
				decryptedStream.Position = 0;
				decryptedStream.SetLength(0);

				// decrypt data block by block
				ICryptoTransform decryptor = des.CreateDecryptor();
				int input_block_size = decryptor.InputBlockSize;
				int outputBlockSize = decryptor.OutputBlockSize;
				byte[] output_block_bytes = new byte[decryptor.OutputBlockSize];
				byte[] input_block_bytes = new byte[decryptor.InputBlockSize];
				// Position and Length require a seekable input stream, and positions are kept as
				// int.
				int position = (int)inputStream.Position;
				// Strict less-than keeps the last block for TransformFinalBlock, which strips
				// padding. With 24 ciphertext bytes starting at 20 in a 44-byte stream, blocks at
				// 20 and 28 pass through the loop and bytes 36 to 43 are final.
				while (position + input_block_size < inputStream.Length) {
					int blockRead = inputStream.Read(input_block_bytes, 0, input_block_size);
					int written = decryptor.TransformBlock(input_block_bytes, 0, input_block_size, output_block_bytes, 0);
					decryptedStream.Write(output_block_bytes, 0, written);
					position += input_block_size;
				}
				int lastRead = inputStream.Read(input_block_bytes, 0, (int)(inputStream.Length - position));
				byte[] finalBlock = decryptor.TransformFinalBlock(input_block_bytes, 0, (int)(inputStream.Length - position));
				decryptedStream.Write(finalBlock, 0, finalBlock.Length);

				// rewind and reassign data stream
				decryptedStream.Position = 0;
				dataStream = decryptedStream;
				resultStream = decryptedStream;
			}

			// check if stream is compressed
			if (((int)flags & 0x8) != 0) {

				// size decompressed stream if it is not yet initialized
				if (decompressedStream == null) {
					if (decompressedCapacity == Int32.MinValue)
						decompressedStream.Capacity = (int)dataStream.Length * 2;
					else
						decompressedStream.Capacity = decompressedCapacity;
				}
				decompressedStream.Position = 0;
				decompressedStream.SetLength(0);

				// decompress decrypted data into decompressed stream
				DeflateStream deflateStream = new DeflateStream(dataStream, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				do {
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read > 0)
						decompressedStream.Write(buffer, 0, read);
				} while (read >= bufferSize);

				// set computed data stream
				resultStream = decompressedStream;
			}

			// get data either from the last computed stream or from the input stream (if it was neither encrypted nor compressed)
			if (resultStream != null)
				return resultStream.ToArray();

			// get plain memory data
			byte[] plainData = new byte[inputStream.Length - inputStream.Position];
			int plainRead = inputStream.Read(plainData, 0, plainData.Length);
			return plainData;
		}
	}
}
