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
        // Room for a whole board snapshot (a 10 by 23 board takes 471 bytes) and the other records.
        private readonly byte[] _receiveBuffer = new byte[1024];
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
                    // Each record is its length, then its updater's opcode byte and its payload.
                    // All records go into one packet writer, and the receiving side splits them
                    // by their lengths.
                    byte[] dataToSend = new byte[data.Length + 1];
                    dataToSend[0] = (byte)processor.ProcessorType;
                    data.CopyTo(dataToSend, 1);
                    _packetWriter.Write((ushort)dataToSend.Length);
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
                    int dataLength =  gamer.ReceiveData(_receiveBuffer, out sender);
                    // Packets from local gamers are skipped, so a player's own updates are not
                    // applied to the remote board.
                    if (dataLength > 0 && !sender.IsLocal)
                    {
                        // Each record is processed on its own, as written by the sending side.
                        for (int position = 0, length; position + 2 <= dataLength; position += 2 + length)
                        {
                            length = BitConverter.ToUInt16(_receiveBuffer, position);
                            byte[] data = new byte[Math.Min(length, dataLength - position - 2)];
                            Array.Copy(_receiveBuffer, position + 2, data, 0, data.Length);
                            ProcessUpdate(data);
                        }
                    }
                }
            }
            
        }

        private void ProcessUpdate(byte[] data)
        {
            // A record needs at least an opcode and one payload byte.
            if (data == null || data.Length <= 1)
                return;

            byte opCode = data[0];

            foreach (Updaters.UpdaterBase processor in Processors)
            {
                // Every updater receives every record with its opcode; each acts only on its own
                // opcode and strips it from the payload.
                processor.Process((Updaters.UpdaterBase.RemoteInstruction) opCode, data);
            }
        }

    }
}
