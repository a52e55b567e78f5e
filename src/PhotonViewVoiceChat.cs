using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Photon View Voice Chat.
/// </summary>
public class PhotonViewVoiceChat : Photon.MonoBehaviour {

	/// <summary>
	/// Voice chat player for network player
	/// </summary>
	VoiceChatPlayer player;

	Queue<VoiceChatPacket> packets = new Queue<VoiceChatPacket>(16);

	void Start() {

		// The owner records and sends; remote copies only play back what arrives.
		if (this.GetComponent<PhotonView>().isMine)
		{
			//Add a VoiceChatRecorder
			var recorder = this.gameObject.AddComponent<VoiceChatRecorder>();
			
			//Automatically detect speech
			recorder.AutoDetectSpeech = true;

			//Queue each recorded sample for sending
			VoiceChatRecorder.Instance.NewSample += OnNewSample;
		}
		else
		{
			//Add a AudioSource
			this.gameObject.AddComponent<AudioSource>();
			
			//Add a VoiceChatPlayer
			player = this.gameObject.AddComponent<VoiceChatPlayer>();
		}
	}

	void OnNewSample(VoiceChatPacket packet) {

		packets.Enqueue(packet);
	}

	[RPC]
	void SetNetworkId(int networkId) {

		VoiceChatRecorder.Instance.NetworkId = networkId;
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		//Are we the sending component
		if (stream.isWriting)
		{
			//Send the clip count
			var clipCount = packets.Count;

			// The count goes first so the reader knows how many clips follow.
			stream.Serialize(ref clipCount);

			while (packets.Count > 0) 
			{
				VoiceChatPacket packet = packets.Dequeue();

				var data = new PackShort();
				// Compression is sent as a short holding its byte value.
				short compressionInt = (byte)packet.Compression;
				stream.Serialize(ref packet.Length);
				stream.Serialize(ref compressionInt);

				//send the clip 
				for (int i = 0; i < packet.Length; i+=2) 
				{
					// Two bytes go per short, so 5 bytes take 3 shorts; the receiver ignores the
					// spare byte of the last one.
					data.Byte0 = packet.Data[i];
					if(i+1 < packet.Length)
						data.Byte1 = packet.Data[i+1];

					stream.Serialize(ref data.Short);
				}

				// Only pool-sized buffers go back to the pool once sent.
				if (packet.Data.Length == VoiceChatSettings.Instance.SampleSize)
					VoiceChatBytePool.Instance.Return(packet.Data);
			}
		}
		else//We are receiving! Resulting in queuing each clip
		{
			//Read the clip count
			int clipCount = 0;
			stream.Serialize(ref clipCount);

			for (int i = 0; i < clipCount; i++) 
			{
				short compressionInt = 0;

				var data = new PackShort();

				VoiceChatPacket packet = new VoiceChatPacket();
				stream.Serialize(ref packet.Length);
				stream.Serialize(ref compressionInt);
				packet.Compression = (VoiceChatCompression)((byte)compressionInt);
				packet.Data = VoiceChatBytePool.Instance.Get();

				// A length outside zero to the buffer size stops reading this update and returns
				// the buffer.
				if (packet.Length < 0 || packet.Length > packet.Data.Length)
				{
					VoiceChatBytePool.Instance.Return(packet.Data);
					return;
				}

				for (int j = 0; j < packet.Length; j+=2) 
				{
					stream.Serialize(ref data.Short);
					packet.Data[j] = data.Byte0;

					if(j+1 < packet.Length)
						packet.Data[j+1] = data.Byte1;

				}

				// player is null on the owner, so clips read there are dropped.
				if (player != null)
					player.OnNewSample(packet);
			}
		}
	}

	/// <summary>
	/// Short and both bytes share one memory slot, so two bytes join into a short without shifting;
	/// byte order follows the machine.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	private struct PackShort {
		[FieldOffset(0)]
		public short Short;
		[FieldOffset(0)]
		public byte Byte0;
		[FieldOffset(1)]
		public byte Byte1;
	}
}
