// Stand-in for the VELSANIA farm server: one answer, a JSON body or an image.
using System.Text.Json.Nodes;

namespace FarmServerStandIn
{
	public record Reply(int Status, JsonNode Json, byte[] Image = null);
}
