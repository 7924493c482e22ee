using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Net;

namespace FractureHD.GamePlay.NetworkGameInformation
{
    /// <summary>
    /// Gathers each updater's changes into one packet per frame and hands incoming packets to all
    /// updaters.
    /// </summary>
    public sealed class NetworkGameUpdater
    {
        private NetworkSession networkSession;
        private readonly GameBoardBase _localGameBoard;
        private readonly GameBoardRemote _remote;
        private readonly byte[] _receiveBuffer = new byte[100];
        private readonly PacketWriter _packetWriter = new PacketWriter();
        private readonly PacketReader _packetReader = new PacketReader();
        private List<Updaters.UpdaterBase> Processors = new List<Updaters.UpdaterBase>();

        public NetworkGameUpdater(GameBoardBase local, GameBoardRemote remote, NetworkSession networkSession)
        {
            _localGameBoard = local;
            _remote = remote;
            this.networkSession = networkSession;

            Processors.Add(new Updaters.GameBoardUpdater(_localGameBoard, _remote));
            Processors.Add(new Updaters.GameOverUpdater(_localGameBoard, _remote));
            Processors.Add(new Updaters.MovementUpdater(_localGameBoard, _remote));
            Processors.Add(new Updaters.NumberOfPiecesClearedUpdater(_localGameBoard, _remote));
            Processors.Add(new Updaters.ResizeRequestUpdator(_localGameBoard, _remote));
            Processors.Add(new Updaters.ScoreUpdater(_localGameBoard, _remote));
        }

        public void Update()
        {
            // The session is updated before sending or receiving so that queued network traffic is
            // current.
            networkSession.Update();

            bool sendData = false;
            foreach (Updaters.UpdaterBase processor in Processors)
            {
                byte[] data = processor.GetUpdateToSend();

                if (data != null)
                {
                    // Each record is its updater's opcode byte followed by its payload. All
                    // records go into one packet writer with no length prefix, and the receiving
                    // side reads only the first opcode.
                    byte[] dataToSend = new byte[data.Length + 1];
                    dataToSend[0] = (byte)processor.ProcessorType;
                    data.CopyTo(dataToSend, 1);
                    _packetWriter.Write(dataToSend);
                    sendData = true;
                }
            }

            if (sendData)
            {
                foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                {
                    // SendDataOptions.None is used for every updater, whatever its
                    // RequiresGuaranteedDelivery reports.
                    gamer.SendData(_packetWriter, SendDataOptions.None);
                }
            }

            //recieve the updates into the receive buffer and process
            NetworkGamer sender;
            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                while (gamer.IsDataAvailable)
                {
                    // Packets longer than the 100-byte receive buffer cannot be read into it.
                    int dataLength =  gamer.ReceiveData(_receiveBuffer, out sender);
                    // Packets from local gamers are skipped, so a player's own updates are not
                    // applied to the remote board.
                    if (dataLength > 0 && !sender.IsLocal)
                    {
                        byte[] data = new byte[dataLength];
                        Array.Copy(_receiveBuffer, data, dataLength);
                        ProcessUpdate(data);
                    }
                }
            }
            
        }

        private void ProcessUpdate(byte[] data)
        {
            // A packet needs at least an opcode and one payload byte.
            if (data == null || data.Length <= 1)
                return;

            byte opCode = data[0];
            byte[] realData = new byte[data.Length - 1];
            Array.Copy(data, 1, realData, 0, realData.Length);

            foreach (Updaters.UpdaterBase processor in Processors)
            {
                // Every updater receives every packet; each is expected to act only on its own
                // opcode.
                processor.Process((Updaters.UpdaterBase.RemoteInstruction) opCode, realData);
            }
        }

    }
}
