// Stand-in for Little Endian's Sequence Player V2: only its namespace is named by the game (a using).
namespace LittleEndian.SequencePlayerV2
{
	public class SequencePlayer
	{
	}
}
