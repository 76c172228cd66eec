/*
 * Builds the fixed-size binary headers for socket messages, writing each 4-byte integer in network
 * (big-endian) byte order. The command and connection status are kept in fields set through the
 * two public setters, which must be called before SetHeader for their values to appear in the
 * bytes; the defaults are HEADER_CMD_COMMON and SHAKE_HAND_OK. SetHeader() produces a 56-byte
 * layout that carries the status byte. SetHeader(length) produces a 48-byte layout that puts a
 * fixed byte in that slot and repeats the length.
 */
using System;
using System.Net;
using IM.Service;
using System.Net.Sockets;

/// <summary>
/// 头部信息，客户端向服务端传送数据时使用
/// </summary>
namespace IM.Sockets
{
    public class Header
    {
        private Consts.E_CONNECT_STATUS connentStatus = Consts.E_CONNECT_STATUS.SHAKE_HAND_OK;
        private Consts.E_HEADER_CMD headerCommond = Consts.E_HEADER_CMD.HEADER_CMD_COMMON;


        public void SetConnentStatus(Consts.E_CONNECT_STATUS status)
        {
            this.connentStatus = status;
        }


        private Consts.E_CONNECT_STATUS GetConnentStatus()
        {
            return connentStatus;
        }


        public void SetHeaderCommond(Consts.E_HEADER_CMD cmd)
        {
            this.headerCommond = cmd;
        }

        private Consts.E_HEADER_CMD GetHeaderCommond()
        {
            return headerCommond;
        }

        /// <summary>
        ///  不带包长度版本
        /// </summary>
        /// <returns></returns>
        public byte[] SetHeader()
        {
            // Starts as an empty array, so a non-null array is returned even if the writes throw.
            byte[] HeaderData = new byte[0];
            try
            {
                int index = 0;
                // The size matches the writes exactly: four ints reach offset 16, four single
                // bytes reach 20, then nine ints reach 56; adding a write without enlarging the
                // array makes BlockCopy throw.
                HeaderData = new byte[56];
                SetIntBuffer(HeaderData, ref index, 1);
                SetIntBuffer(HeaderData, ref index, Consts.CS_HEADER_MAGIC);
                SetIntBuffer(HeaderData, ref index, (int)this.GetHeaderCommond());
                ///key size or data size
                SetIntBuffer(HeaderData, ref index, 0x1);
                // The status enum is cast to a single byte at offset 16.
                HeaderData[index++] = (byte)this.GetConnentStatus();  
                HeaderData[index++] = 0x01;
                HeaderData[index++] = 0x01;
                HeaderData[index++] = 0x01;

                SetIntBuffer(HeaderData, ref index, 0x1);
                SetIntBuffer(HeaderData, ref index, 0x1);
                SetIntBuffer(HeaderData, ref index, 0x8);
                SetIntBuffer(HeaderData, ref index, 0x1);
                SetIntBuffer(HeaderData, ref index, 0x1);
                SetIntBuffer(HeaderData, ref index, 0x1);
                SetIntBuffer(HeaderData, ref index, 0x1);
                SetIntBuffer(HeaderData, ref index, 0x1);
                SetIntBuffer(HeaderData, ref index, 0x1);
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
            }
            return HeaderData;
        }

        public byte[] SetHeader(int length)
        {
            byte[] HeaderData = new byte[0];
            try
            {
                int index = 0;
                // Four ints plus four bytes reach offset 20, and seven more ints end at 48.
                HeaderData = new byte[48];
                SetIntBuffer(HeaderData, ref index, 1);
                SetIntBuffer(HeaderData, ref index, Consts.CS_HEADER_MAGIC);
                SetIntBuffer(HeaderData, ref index, (int)this.GetHeaderCommond());
                ///key size or data size
                SetIntBuffer(HeaderData, ref index, 0);
                // This overload writes the literal 5 at offset 16 and does not use the stored
                // connection status.
                HeaderData[index++] = 5;
                HeaderData[index++] = 0x01;
                HeaderData[index++] = 0x01;
                HeaderData[index++] = 0x01;

                // The length fills three consecutive fields at offsets 20, 24 and 28; for example,
                // a length of 300 writes 00 00 01 2C into each.
                SetIntBuffer(HeaderData, ref index, length);
                SetIntBuffer(HeaderData, ref index, length);
                SetIntBuffer(HeaderData, ref index, length);
                SetIntBuffer(HeaderData, ref index, 0x0);
                SetIntBuffer(HeaderData, ref index, 0x0);
                SetIntBuffer(HeaderData, ref index, 0x0);
                SetIntBuffer(HeaderData, ref index, 0x0);
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
            }
            return HeaderData;
        }


        private void SetIntBuffer(byte[] buffer, ref int index, int value)
        {
            // HostToNetworkOrder swaps the bytes on a little-endian host, so GetBytes then yields
            // big-endian order on any host: the value 1 becomes 00 00 00 01.
            int network = System.Net.IPAddress.HostToNetworkOrder(value);
            byte[] outter = BitConverter.GetBytes(network);
            Buffer.BlockCopy(outter, 0, buffer, index, 4);
            // Advancing the caller's index through ref lets consecutive calls lay their fields
            // back to back.
            index += 4;
        }
    }
}
