/*
 * Syncs a game board's grid over the network by sending each cell's color and vertical offset, and
 * reports that it does not need guaranteed delivery. GetUpdateToSend packs the Local board into
 * bytes, and ApplyUpdate writes a received packet onto the Remote board's hexagons. In the packet,
 * byte 0 is the width and byte 1 the height, followed by width*height color bytes and then
 * width*height offset bytes, each indexed as row*height+column.
 */
namespace FractureHD.GamePlay.NetworkGameInformation.Updaters
{
    internal sealed class GameBoardUpdater : UpdaterBase
    {
        public GameBoardUpdater(GameBoardBase local, GameBoardBase remote) : base(local, remote)
        {
        }

        public override bool RequiresGuaranteedDelivery
        {
            get { return false; }
        }

        public override RemoteInstruction ProcessorType
        {
            get
            {
                return RemoteInstruction.GameBoard;
            }
        }

        protected override void ApplyUpdate(byte[] data)
        {
			if (data == null || data.Length < 2) return;

            byte width = data[0];
            byte height = data[1];

            //Check matching boards
            if (Remote.grid.GetLength(0) != width) return;
            if (Remote.grid.GetLength(1) != height) return;
            // Drops packets from a grid of a different size, and packets too short to hold both
            // blocks. For example, a 6 by 12 grid needs 2 + 72*2 = 146 bytes.
            if (data.Length < 2 + width * height * 2) return;

            //Set Data
            for (int row = 0; row < width; row++)
            {
                for (int column = 0; column < height; column++)
                {
                    int dataPosition = row * height + column + 2;
                    int dataOffsetIncrement = width * height;
                    Entities.Hexagon remHex = Remote.grid[row, column];
                    if (remHex != null)
                    {
                        // Only the three playable colors are copied, and any other byte value
                        // clears the hexagon.
                        var colorByte = (Entities.Hexagon.Colors) data[dataPosition];
                        if (colorByte == Entities.Hexagon.Colors.Color1 ||
                            colorByte == Entities.Hexagon.Colors.Color2 || 
							colorByte == Entities.Hexagon.Colors.Color3)
                        {
                            remHex.SetColor(colorByte);
                        } else
                        {
                            remHex.Clear();
                        }
                        // The offset travels negated and is negated back here, so an offset of -5
                        // is sent as 5 and restored as -5.
                        remHex.VerticleOffset = -data[dataPosition + dataOffsetIncrement];
                    }
                }
            }
        }

        public override byte[] GetUpdateToSend()
        {
            // The size covers the two header bytes, both per-cell blocks and 6 + 3 more bytes that
            // stay zero. Null hexagons also leave their color and offset bytes at zero.
            int dataLength = 2 + Local.grid.GetLength(0) * Local.grid.GetLength(1) * 2 + 6 + 3;
            byte width = (byte)Local.grid.GetLength(0);
            byte height = (byte)Local.grid.GetLength(1);
            var data = new byte[dataLength];
            data[0] = width;
            data[1] = height;
            for (int row = 0; row < Local.grid.GetLength(0); row++)
            {
                for (int column = 0; column < Local.grid.GetLength(1); column++)
                {
                    int dataPosition = row * height + column + 2;
                    int dataOffsetIncrement = width * height;
                    Entities.Hexagon localHex = Local.grid[row, column];
                    if (localHex != null)
                    {
                        data[dataPosition] = (byte)localHex.Color;
                        data[dataPosition + dataOffsetIncrement] = (byte)-localHex.VerticleOffset;
                    }
                }
            }
            return data;
        }
    }
}
