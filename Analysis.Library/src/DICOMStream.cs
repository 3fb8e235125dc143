/*
 * Reads a DICOM-style stream and pulls out the data elements whose tags a caller has registered as
 * conversions. Callers register conversions with Add, call Read, then take DataElements and
 * TransferSyntax. Read checks for the 128-byte preamble and its four-byte marker, confirms that
 * the first tag belongs to a group-length group, and finds the transfer syntax from its own
 * element or, failing that, from how the patient name tag is laid out. It then sorts the
 * registered tags and walks the stream element by element. seekGroupLength jumps whole groups by
 * their group-length values, and getNextDataElementPosition skips elements that are not wanted.
 * Dependent conversions are filled with the elements from this first pass and are then read in a
 * second pass that starts where the first one stopped.
 */
namespace Analysis.Library
{
    #region DICOMStream
    /// <summary>
    /// DICOMストリーム用クラス
    /// </summary>
    public class DICOMStream
    {
        #region インスタンス
        /// <summary>
        /// イベント用デリゲートメソッド
        /// </summary>
        public event SetString OnMessageEvent;

        /// <summary>
        /// ストリーム
        /// </summary>
        private System.IO.Stream stream;
        /// <summary>
        /// 対象拡張要素リスト
        /// </summary>
        private System.Collections.ArrayList elementTagList;
        /// <summary>
        /// 拡張データ要素リスト
        /// </summary>
        private System.Collections.ArrayList elementList;
        /// <summary>
        /// 転送構文
        /// </summary>
        private TransferSyntaxType transferSyntax;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="stream">入力ストリーム</param>
        /// <remarks>stream.CanRead = trueが必須</remarks>
        public DICOMStream(System.IO.Stream stream)
        {
            // The stream is neither copied nor disposed here. Read seeks it to absolute offsets,
            // so it must support seeking as well as reading. Every position change made by Read,
            // the seek helpers and the element readers lands on this same object.
            this.stream = stream;
            // Holds the registered conversions. Add appends to it, and Read reorders it in place
            // by tag.
            this.elementTagList = new System.Collections.ArrayList();
            // Holds the elements that were read. Read replaces it with a new list on each call, so
            // DataElements reflects only the latest Read.
            this.elementList = new System.Collections.ArrayList();
        }

        #region const

        /// <summary>
        /// プリアンブルの長さ
        /// </summary>
        private const int preambleLength = 128;
        /// <summary>
        /// 拡張データ要素の開始文字列
        /// </summary>
        private const string startDataElementTag = "DICM";

        #endregion

        #endregion
        #region パブリックメソッド
        #region Public Read
        /// <summary>
        /// ストリームを拡張要素としてオープンする
        /// </summary>
        /// <returns>拡張データ要素かどうか</returns>
        public bool Read()
        {
            // Offset where element parsing begins. It is 132 when the 128-byte preamble is
            // followed by the four-byte marker, and 0 otherwise.
            long startindex = 0;
            bool check = true;
            // Reset first so that TransferSyntax reports UnKnown when one of the early returns
            // below is taken.
            this.transferSyntax = TransferSyntaxType.UnKnown;
            TransferSyntaxType type;
            System.Collections.ArrayList conversionlist = new System.Collections.ArrayList();
            System.Collections.ArrayList sortlist = new System.Collections.ArrayList();

            // A new list for each call. Both passes of readDataElement fill this same list through
            // the ref parameter.
            this.elementList = new System.Collections.ArrayList();

            // offset
            stream.Seek(preambleLength, System.IO.SeekOrigin.Begin);
            // Compares the four bytes after the preamble with the marker one character at a time
            // and stops at the first mismatch. On a stream shorter than 132 bytes, ReadByte
            // returns -1, which casts to 255 and fails the comparison.
            for (int ix = 0; ix < startDataElementTag.Length; ix++)
            {
                // プリアンブルの終わりを確認
                byte b = (byte)this.stream.ReadByte();
                if (System.Convert.ToChar(b) != startDataElementTag[ix])
                {
                    // ファイルプリアンブルが拡張要素かどうか
                    check = false;
                    break;
                }
            }
            if (check)
            {
                // ファイルメタ情報の全体の長さ
                startindex = this.stream.Position;
            }
            else
            {
                // Without the marker, the stream is treated as a bare element dataset that starts
                // at offset 0.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                startindex = 0;
            }

            // 拡張要素かどうかを判定する
            if (!judgeDICOMData(stream))
            {
                // Rejected when the first tag at startindex belongs to neither group-length group
                // in either byte order. judgeDICOMData has already put the stream back at
                // startindex.
                return false;
            }

            // 拡張要素の転送構文を取得する
            type = this.getDICOMDataElementType(stream);
            // 転送構文を判別
            if (type == TransferSyntaxType.UnKnown)
            {
                // Fallback used when no usable transfer syntax element comes before the patient
                // name tag. The syntax is then guessed from the layout of the patient name tag
                // itself.
                type = judgeTransferSyntax(stream, startindex);
                if (type == TransferSyntaxType.UnKnown)
                {
                    return false;
                }
            }

            // ソート
            this.transferSyntax = type;
            // Only the three syntaxes the element readers understand go on. Any other value,
            // including one cast from the transfer syntax element, makes Read return false with
            // elementList left empty.
            switch (this.transferSyntax)
            {
                case TransferSyntaxType.ExplicitVRLittleEndian:
                case TransferSyntaxType.ExplicitVRBigEndian:
                case TransferSyntaxType.ImplicitVRLittleEndian:
                    // Sorting by group and element lets readDataElement work in one forward walk.
                    // After each hit it seeks toward the next target, and seekGroupLength never
                    // moves before the current position.
                    sort(this.elementTagList);
                    for (int i = 0; i < this.elementTagList.Count; i++)
                    {
                        // Dependent conversions are cleared of elements gathered by an earlier
                        // Read and held back for the second pass. All other conversions form the
                        // first pass. Both lists keep the sorted order.
                        if (this.elementTagList[i] is DICOMDependValueConversion)
                        {
                            ((DICOMDependValueConversion)this.elementTagList[i]).Clear();
                            conversionlist.Add(this.elementTagList[i]);
                        }
                        else
                        {
                            sortlist.Add(this.elementTagList[i]);
                        }
                    }

                    // 拡張要素リストの作成
                    readDataElement(stream, type, startindex, (DICOMValueConversion[])sortlist.ToArray(typeof(DICOMValueConversion)), new DICOMPixelDataTag(), ref elementList);

                    // When the first pass meets the pixel data tag, it returns with the stream at
                    // that tag's first byte. The second pass begins at whatever position the first
                    // pass left, so dependent conversions are only looked for from there onward.
                    if (conversionlist.Count != 0)
                    {
                        // Each dependent conversion receives every first-pass element whose tag it
                        // Contains, in the order they were read, before its own element is
                        // searched for.
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            DICOMDataElement ele = (DICOMDataElement)elementList[i];
                            for (int j = 0; j < conversionlist.Count; j++)
                            {
                                DICOMDependValueConversion cnv = (DICOMDependValueConversion)conversionlist[j];
                                if (cnv.Contains(ele.Tag))
                                {
                                    cnv.Add(ele);
                                }
                            }
                        }

                        // The same elementList is passed, so a tag already read in the first pass
                        // is treated as a duplicate and is not added twice. With no sentry, this
                        // pass runs until all its conversions are read or the stream runs out.
                        readDataElement(stream, type, stream.Position, (DICOMValueConversion[])conversionlist.ToArray(typeof(DICOMValueConversion)), null, ref elementList);
                    }
                    // The stream is rewound only on success. The false returns above leave it
                    // wherever the checks stopped.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    return true;
                default:
                    return false;
                }
        }

        /// <summary>
        /// Reorders taglist in place into ascending (group, element) order. Tags are compared on
        /// clones whose Endian is forced to BigEndian, so all comparisons use one byte order and
        /// the conversions' own tags are not altered. After the sort, each clone is matched back to
        /// the first conversion whose tag Equals it. If two conversions carry equal tags, that
        /// first one fills both positions. Example: pairs (3,5), (1,9), (1,2) end up as (1,2),
        /// (1,9), (3,5).
        /// </summary>
        private void sort(System.Collections.ArrayList taglist)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            DICOMElementTag[] dates = new DICOMElementTag[taglist.Count];
            for (int i = 0; i < dates.Length; i++)
            {
                // Cloning keeps the Endian change below from touching the tags held by the
                // registered conversions.
                dates[i] = (DICOMElementTag)((DICOMValueConversion)taglist[i]).Tag.Clone();
            }
            for (int i = 0; i < dates.Length; i++)
            {
                dates[i].Endian = Endian.BigEndian;
            }
            // Each pass runs from the end down toward i and moves the smallest remaining (group,
            // element) pair to position i. Pairs equal in both numbers are not swapped.
            for (int i = 0; i < dates.Length - 1; i++)
            {
                for (int j = dates.Length - 1; j > i; j--)
                {
                    if (dates[j].GroupNumber < dates[j - 1].GroupNumber)
                    {
                        DICOMElementTag temp = dates[j];
                        dates[j] = dates[j - 1];
                        dates[j - 1] = temp;
                    }
                    else if (dates[j].GroupNumber == dates[j - 1].GroupNumber && dates[j].ElementNumber < dates[j - 1].ElementNumber)
                    {
                        DICOMElementTag temp = dates[j];
                        dates[j] = dates[j - 1];
                        dates[j - 1] = temp;
                    }
                }
            }
            for (int i = 0; i < dates.Length; i++)
            {
                DICOMValueConversion con = null;
                for (int j = 0; j < taglist.Count; j++)
                {
                    // The first conversion with an equal tag wins. A clone with no matching
                    // conversion adds nothing to the rebuilt list.
                    if (dates[i].Equals(((DICOMValueConversion)taglist[j]).Tag))
                    {
                        con = (DICOMValueConversion)taglist[j];
                        break;
                    }
                }
                if (con != null)
                {
                    list.Add(con);
                }
            }
            // The same ArrayList instance is refilled, so the caller's list, elementTagList in
            // Read, ends up sorted.
            taglist.Clear();
            taglist.AddRange(list);
        }

        /// <summary>
        /// Scans from startindex in 2-byte steps, reading 4 bytes at each offset, to find the
        /// patient name tag. It then classifies the syntax from the 4 bytes that follow. If the
        /// first two of them parse as a known VR, the encoding is explicit; otherwise it is
        /// implicit. Byte order comes from comparing the raw tag's group number with the reference
        /// tag's, together with the reference tag's Endian setting. The implicit big-endian
        /// combinations give UnKnown. The caller's position is restored, and UnKnown is returned
        /// when the tag never appears.
        /// </summary>
        private TransferSyntaxType judgeTransferSyntax(System.IO.Stream stream, long startindex)
        {
            TransferSyntaxType type;
            long position = stream.Position;
            stream.Seek(startindex, System.IO.SeekOrigin.Begin);
            DICOMPatientNameTag patientname = new DICOMPatientNameTag();
            DICOMElementTag defineTag;
            bool check = false;
            type = TransferSyntaxType.UnKnown;
            // Stepping 2 bytes rather than a whole element means bytes inside values can also
            // match the tag. The first match is the one used.
            for (long i = stream.Position; i < stream.Length; i+=2)
            {
                byte[] rawdata = new byte[4];
                stream.Seek(i, System.IO.SeekOrigin.Begin);
                stream.Read(rawdata, 0, rawdata.Length);
                defineTag = new DICOMElementTag(rawdata);
                if (defineTag.Equals(patientname))
                {
                    byte[] vrdata = new byte[4];
                    stream.Read(vrdata, 0, vrdata.Length);
                    DICOMValueRepresentation vr;
                    // Only the first two bytes are tried as a VR. In implicit encoding these are
                    // the start of the 4-byte length.
                    byte[] vrlendata = new byte[2] { vrdata[0], vrdata[1] };
                    vr = new DICOMValueRepresentation(vrlendata);
                    if (vr.ValueType == null)
                    {
                        // 暗黙的VR(VRが定義されていない場合)
                        if (patientname.GroupNumber == defineTag.GroupNumber)
                        {
                            // Matching group numbers mean the raw bytes are in the same order as
                            // the reference tag's Endian. When that order is big-endian, the
                            // implicit case gives UnKnown, because no implicit big-endian type is
                            // produced here.
                            if (patientname.Endian == Endian.BigEndian)
                            {
                                type = TransferSyntaxType.UnKnown;
                            }
                            else
                            {
                                type = TransferSyntaxType.ImplicitVRLittleEndian;
                            }
                        }
                        else
                        {
                            // A group mismatch means the bytes are in the opposite order to the
                            // reference tag's Endian, so the outcomes are reversed.
                            if (patientname.Endian == Endian.BigEndian)
                            {
                                type = TransferSyntaxType.ImplicitVRLittleEndian;
                            }
                            else
                            {
                                type = TransferSyntaxType.UnKnown;
                            }
                        }
                    }
                    else
                    {
                        // 明示的VR
                        if (patientname.GroupNumber == defineTag.GroupNumber)
                        {
                            // Explicit VR follows the same group-match rule and yields big- or
                            // little-endian explicit syntax.
                            if (patientname.Endian == Endian.BigEndian)
                            {
                                type = TransferSyntaxType.ExplicitVRBigEndian;
                            }
                            else
                            {
                                type = TransferSyntaxType.ExplicitVRLittleEndian;
                            }
                        }
                        else
                        {
                            if (patientname.Endian == Endian.BigEndian)
                            {
                                type = TransferSyntaxType.ExplicitVRLittleEndian;
                            }
                            else
                            {
                                type = TransferSyntaxType.ExplicitVRBigEndian;
                            }
                        }
                    }
                    // Set after any classification, so the scan ends at the first patient name tag
                    // even when the result is UnKnown.
                    check = true;
                }
                if (check)
                {
                    break;
                }
            }
            // Restores the position the caller had on entry, which is not necessarily startindex.
            stream.Seek(position, System.IO.SeekOrigin.Begin);
            return type;
        }

        /// <summary>
        /// 拡張要素かどうかを判定する
        /// </summary>
        /// <param name="stream">入力ストリーム</param>
        private bool judgeDICOMData(System.IO.Stream stream)
        {
            long position;
            bool check = false;
            // The stream is accepted when the first 4 bytes at the current position form a tag in
            // the group of either group-length tag. It is tested first as read, then again after
            // Swap for the other byte order. Only the group is checked, not the element.
            DICOMGroupLength0002Tag len2 = new DICOMGroupLength0002Tag();
            DICOMGroupLength0008Tag len8 = new DICOMGroupLength0008Tag();
            position = stream.Position;
            DICOMElementTag tag;
            byte[] elmdata = new byte[4];
            stream.Read(elmdata, 0, elmdata.Length);
            tag = new DICOMElementTag(elmdata);
            if (tag.GroupNumber == len2.GroupNumber ||
                tag.GroupNumber == len8.GroupNumber)
            {
                check = true;
            }
            else
            {
                tag.Swap();
                if (tag.GroupNumber == len2.GroupNumber ||
                    tag.GroupNumber == len8.GroupNumber)
                {
                    check = true;
                }
            }
            // The position is restored in both outcomes, so Read continues from startindex.
            stream.Seek(position, System.IO.SeekOrigin.Begin);
            return check;
        }

        /// <summary>
        /// Moves the stream forward to the group of seektag by following group-length values, or
        /// leaves it where it was when that is not possible. Nothing moves when seektag's group is
        /// not one of the seven listed, when the next tag is already in or past that group, or when
        /// the next tag's group is not an earlier listed group. Otherwise, for each listed group
        /// before the target, it skips elements until it reaches that group's length element, reads
        /// it, and jumps forward by its value. seektag.Endian is overwritten along the way.
        /// </summary>
        private void seekGroupLength(System.IO.Stream stream, TransferSyntaxType transfersyntax, DICOMElementTag seektag)
        {
            long position = stream.Position;
            int belongIndex = -1, nearIndex = -1;
            switch (transfersyntax)
            {
                case TransferSyntaxType.ExplicitVRLittleEndian:
                case TransferSyntaxType.ImplicitVRLittleEndian:
                case TransferSyntaxType.ExplicitVRBigEndian:
                    break;
                default:
                    return;
            }

            // Index order matters. The loops below treat a higher index as a later group:
            // belongIndex is the target group and nearIndex is the group the stream is currently
            // in.
            DICOMValueConversion[] conversions = {
                new DICOMGroupLength0002Conversion(),
                new DICOMGroupLength0008Conversion(),
                new DICOMGroupLength0010Conversion(),
                new DICOMGroupLength0018Conversion(),
                new DICOMGroupLength0020Conversion(),
                new DICOMGroupLength0028Conversion(),
                new DICOMGroupLength7FE0Conversion() };

            Endian endian;

            switch (transfersyntax)
            {
                case TransferSyntaxType.ExplicitVRLittleEndian:
                case TransferSyntaxType.ImplicitVRLittleEndian:
                    endian = Endian.LittleEndian;
                    break;
                case TransferSyntaxType.ExplicitVRBigEndian:
                    endian = Endian.BigEndian;
                    break;
                default:
                    return;
            }

            for (int ix = 0; ix < conversions.Length; ix++)
            {
                // seektag's Endian is set to each candidate's Endian before comparing, so the
                // caller's tag keeps the Endian of the last candidate tried.
                seektag.Endian = conversions[ix].Tag.Endian;
                if (seektag.GroupNumber == conversions[ix].Tag.GroupNumber)
                {
                    belongIndex = ix;
                    break;
                }
            }
            // For an unlisted group no bytes have been read yet, so the stream stays where it was.
            if (belongIndex == -1)
            {
                return;
            }

            byte[] rawdata = new byte[4];
            stream.Read(rawdata, 0, rawdata.Length);

            // Decoded in the syntax's byte order, then given the candidate's Endian so that its
            // group number can be compared with conversions[belongIndex].Tag.
            DICOMElementTag tempTag = new DICOMElementTag(rawdata, endian);
            tempTag.Endian = conversions[belongIndex].Tag.Endian;

            // 現在のGroupがシークしたいGroup以降か、シークしたいタグそのものの場合
            if (tempTag.GroupNumber >= conversions[belongIndex].Tag.GroupNumber || seektag.Equals(tempTag))
            {
                // Already in or past the target group, or at the target tag itself. The 4 tag
                // bytes are undone so the caller reads from here.
                stream.Position = position;
                return;
            }

            // シークしたいグループの1番目のタグを探す
            for (int ix = 0; ix < belongIndex; ix++)
            {
                if (tempTag.GroupNumber == conversions[ix].Tag.GroupNumber)
                {
                    nearIndex = ix;
                    break;
                }
            }
            // The current group is not a listed earlier group, so there is no group length to
            // follow. The stream is rewound and the method gives up.
            if (nearIndex == -1)
            {
                stream.Position = position;
                return;
            }

            // 見つけたタグからシークする
            stream.Position = position;
            long nextPosition;
            // ix walks the listed groups from the current one up to the one before the target. The
            // ix-- after a skip keeps the walk on the same group until its length element is
            // found.
            for (int ix = nearIndex; ix < belongIndex; ix++)
            {
                rawdata = new byte[4];
                stream.Read(rawdata, 0, rawdata.Length);

                tempTag = new DICOMElementTag(rawdata, endian);
                tempTag.Endian = conversions[ix].Tag.Endian;
                // 次のデータ要素の先頭へシーク
                if (tempTag.GroupNumber == conversions[belongIndex].Tag.GroupNumber)
                {
                    // The target group has been reached. Stepping back over the 4 tag bytes leaves
                    // the stream at this tag's start.
                    stream.Position -= rawdata.Length;
                    return;
                }
                else if (tempTag.GroupNumber > conversions[belongIndex].Tag.GroupNumber)
                {
                    // Overshot past the target group. The stream returns to where the last group
                    // jump landed, or to the entry position if no jump was made.
                    stream.Position = position;
                    return;
                }
                else
                {
                    // 次のタグを取得
                    if (tempTag.ElementNumber != conversions[ix].Tag.ElementNumber)
                    {
                        // Any element other than the group length is skipped whole.
                        // getNextDataElementPosition puts the stream back after the tag and
                        // returns the next tag's offset.
                        nextPosition = getNextDataElementPosition(transfersyntax, stream, tempTag);
                        stream.Seek(nextPosition, System.IO.SeekOrigin.Begin);
                        ix--;
                        continue;
                    }
                    else if (!tempTag.Equals(conversions[ix].Tag))
                    {
                        // A tag with the same element number that is still not equal to the group
                        // length tag is skipped the same way.
                        nextPosition = getNextDataElementPosition(transfersyntax, stream, tempTag);
                        stream.Seek(nextPosition, System.IO.SeekOrigin.Begin);
                        ix--;
                        continue;
                    }
                    // 該当するタグを拡張要素リストから探す
                    DICOMDataElement element;
                    switch (transfersyntax)
                    {
                        case TransferSyntaxType.ExplicitVRLittleEndian:
                            readTargetDataElementExplicitVRLittleEndian(stream, tempTag, conversions[ix], out element);
                            break;
                        case TransferSyntaxType.ExplicitVRBigEndian:
                            readTargetDataElementExplicitVRBigEndian(stream, tempTag, conversions[ix], out element);
                            break;
                        case TransferSyntaxType.ImplicitVRLittleEndian:
                            readTargetDataElementImplicitVRLittleEndian(stream, tempTag, conversions[ix], out element);
                            break;
                        default:
                            element = null;
                            return;
                    }

                    // If the group length cannot be read, position is not updated and the loop
                    // moves on to the next group from wherever the reader stopped.
                    if (element != null)
                    {
                        if (conversions.Length != (ix + 1) && this.OnMessageEvent != null)
                        {
                            this.OnMessageEvent("Seek : " + element.Tag.ToString() + " ⇒ " + conversions[(ix + 1)].Tag.ToString());
                        }
                        // The stream moves forward by the group length value from just after the
                        // length element. Example: if that element ends at offset 200 with value
                        // 150, the next read starts at 350.
                        position = stream.Position + (int)element.Value;
                        stream.Position = position;
                    }
                }
            }
        }

        /// <summary>
        /// 拡張データ要素リストを作成する
        /// </summary>
        /// <param name="stream">入力ストリーム</param>
        /// <param name="transfersyntax">転送構文</param>
        /// <param name="startindex">開始位置</param>
        /// <param name="conversion">転送対象タグリスト</param>
        /// <param name="sentry">read処理停止対象タグ　※無い場合にはnull</param>
        /// <param name="elementlist">拡張データ要素リスト</param>
        private void readDataElement(System.IO.Stream stream, TransferSyntaxType transfersyntax, long startindex, DICOMValueConversion[] conversion, DICOMElementTag sentry, ref System.Collections.ArrayList elementlist)
        {
            Endian endian;
            long position;
            int readRow;
            DICOMDataElement element;
            byte[] defineTagData;


            // Only these three syntaxes are readable. Any other value returns with the stream
            // untouched.
            switch (transfersyntax)
            {
                case TransferSyntaxType.ExplicitVRLittleEndian:
                case TransferSyntaxType.ImplicitVRLittleEndian:
                    endian = Endian.LittleEndian;
                    break;
                case TransferSyntaxType.ExplicitVRBigEndian:
                    endian = Endian.BigEndian;
                    break;
                default:
                    return;
            }

            // The seek happens before the empty check, so even with no conversions the stream ends
            // at startindex.
            stream.Seek(startindex, System.IO.SeekOrigin.Begin);
            if (conversion.Length == 0)
            {
                return;
            }
            // 対象タグの最初を探す
            seekGroupLength(stream, transfersyntax, conversion[0].Tag);

            // 拡張要素リストを作成する
            readRow = 0;
            // The loop stops when as many elements have been added as there are conversions, or
            // when fewer than 3 bytes remain. readRow counts successful reads only, so a failed
            // read keeps the loop going.
            while (conversion.Length != readRow && stream.Position < (stream.Length - 2))
            {
                DICOMElementTag tempTag;
                int conversionIndex = -1;

                bool datacheck = false;
                defineTagData = new byte[4];
                stream.Read(defineTagData, 0, defineTagData.Length);
                tempTag = new DICOMElementTag(defineTagData, endian);

                // 指定したうえ停止リストと一致すれば終了
                if (sentry != null && tempTag.Equals(sentry))
                {
                    // Stepping back over the tag leaves the stream at the sentry tag's first byte
                    // for the next reader.
                    position = stream.Position - defineTagData.Length;
                    stream.Seek(position, System.IO.SeekOrigin.Begin);
                    return;
                }

                // There is no break, so when two conversions carry equal tags the last one is
                // used.
                for (int ix = 0; ix < conversion.Length; ix++)
                {
                    if (tempTag.Equals(conversion[ix].Tag))
                    {
                        conversionIndex = ix;
                    }
                }
                // A tag that is not targeted is jumped over in full using its length field.
                if (conversionIndex == -1)
                {
                    position = getNextDataElementPosition(transfersyntax, stream, tempTag);
                    stream.Seek(position, System.IO.SeekOrigin.Begin);
                    continue;
                }
                for (int jx = 0; jx < elementlist.Count; jx++)
                {
                    if (conversion[conversionIndex].Tag.Equals(((DICOMDataElement)elementlist[jx]).Tag))
                    {
                        datacheck = true;
                        break;
                    }
                }
                // dataが重複している
                if (datacheck)
                {
                    // A tag that was already read is not parsed again. The stream backs up 2 bytes
                    // from the end of the 4 tag bytes, so scanning resumes 2 bytes after the tag's
                    // start. Example: a tag at 500 is read up to 504, and scanning resumes at 502.
                    position = stream.Position - 2;
                    stream.Seek(position, System.IO.SeekOrigin.Begin);
                    continue;
                }


                // 該当するタグを拡張要素リストから探す
                switch (transfersyntax)
                {
                    case TransferSyntaxType.ExplicitVRLittleEndian:
                        readTargetDataElementExplicitVRLittleEndian(stream, tempTag, conversion[conversionIndex], out element);
                        break;
                    case TransferSyntaxType.ExplicitVRBigEndian:
                        readTargetDataElementExplicitVRBigEndian(stream, tempTag, conversion[conversionIndex], out element);
                        break;
                    case TransferSyntaxType.ImplicitVRLittleEndian:
                        readTargetDataElementImplicitVRLittleEndian(stream, tempTag, conversion[conversionIndex], out element);
                        break;
                    default:
                        element = null;
                        return;
                }
                // 追加
                if (element != null)
                {
                    // On a null result nothing is added, and the loop resumes from wherever the
                    // reader left the stream, which may be partway into the element.
                    elementlist.Add(element);
                    readRow++;
                    if (this.OnMessageEvent != null)
                    {
                        this.OnMessageEvent("Get \t[" + element.Tag.ToString() + "] " + element.Tag.Name + "\t: " + element.Value.ToString());
                    }
                    // Reading the last conversion ends the pass at once, even if earlier
                    // conversions were never found.
                    if (element.Tag.Equals(conversion[conversion.Length - 1].Tag))
                    {
                        return;
                    }
                    else
                    {
                        // The conversion array must be in ascending tag order, as Read arranges,
                        // because seekGroupLength only moves forward toward the next conversion's
                        // group.
                        seekGroupLength(stream, transfersyntax, conversion[conversionIndex + 1].Tag);
                    }
                }

            }
            return;
        }

        /// <summary>
        /// 次に読み込みを開始する位置を取得する
        /// </summary>
        /// <param name="transfersyntax">転送構文</param>
        /// <param name="stream">入力ストリーム</param>
        /// <param name="tag">読み込んだタグ</param>
        /// <returns>次に読み込みを開始する位置</returns>
        private long getNextDataElementPosition(TransferSyntaxType transfersyntax, System.IO.Stream stream, DICOMElementTag tag)
        {
            long pos;
            long tag_long_ex = 0, i, k, n, y;
            long tagVL = 0, tagT2 = 0, tagF2 = 0, tagVLT = 0, tagF4 = 0;
            byte[] data;
            DICOMValueRepresentation dv = null;
            DICOMSQRepresentation sq = new DICOMSQRepresentation();
            DICOMGroupLength0002Tag maininfo = new DICOMGroupLength0002Tag();
            maininfo.Endian = Endian.LittleEndian;

            // pos is just after the 4 tag bytes the caller has already read. The result y = pos +
            // tagT2 + tagF4 + tagF2 + tagVL + tagVLT is the offset of the next tag, and the stream
            // is put back at pos.
            pos = stream.Position;
            switch (transfersyntax)
            {
                case TransferSyntaxType.ExplicitVRLittleEndian:
                    {
                        // VR
                        data = new byte[2];
                        stream.Read(data, 0, data.Length);
                        dv = new DICOMValueRepresentation(data);
                        // A reserved VR has 2 reserved bytes after it and a 4-byte length; other
                        // VRs have a 2-byte length. Example: a non-reserved VR with length 10
                        // gives pos + 2 + 2 + 10 = pos + 14. A reserved VR with length 10 gives
                        // pos + 2 + 2 + 4 + 10 = pos + 18.
                        if (dv.IsReserved)
                        {
                            tagF2 = 2;
                            data = new byte[4];
                            stream.Seek(tagF2, System.IO.SeekOrigin.Current);
                        }
                        else
                        {
                            data = new byte[2];
                        }
                        stream.Read(data, 0, data.Length);

                        DICOMValueLength len = new DICOMValueLength(data, Endian.LittleEndian);
                        // An undefined length (-1) on a sequence VR is replaced by the distance to
                        // the marker that getItemSequenceValueLength finds, measured from just
                        // after the length field.
                        if (len.ValueLength == -1 && dv.Name == sq.Name)
                        {
                            tagVL = data.Length;
                            tagVLT = getItemSequenceValueLength(stream, Endian.LittleEndian);
                        }
                        else
                        {
                            tagVL = data.Length;
                            tagVLT = len.ValueLength;
                        }
                        tagT2 = tag_long_ex + 2;
                    }
                    break;
                case TransferSyntaxType.ExplicitVRBigEndian:
                    {
                        // VR
                        data = new byte[2];
                        stream.Read(data, 0, data.Length);
                        dv = new DICOMValueRepresentation(data);
                        if (dv.IsReserved)
                        {
                            tagF2 = 2;
                            data = new byte[4];
                            stream.Seek(tagF2, System.IO.SeekOrigin.Current);
                        }
                        else
                        {
                            data = new byte[2];
                        }
                        stream.Read(data, 0, data.Length);
                        DICOMValueLength len;
                        // Elements in the group of DICOMGroupLength0002Tag have their length
                        // decoded as little-endian, even in this big-endian syntax.
                        if (tag.GroupNumber == maininfo.GroupNumber)
                        {
                            len = new DICOMValueLength(data, Endian.LittleEndian);
                        }
                        else
                        {
                            len = new DICOMValueLength(data, Endian.BigEndian);
                        }
                        // Endian is then set to LittleEndian before ValueLength is read, in the
                        // same way as in readTargetDataElementExplicitVRBigEndian.
                        len.Endian = Endian.LittleEndian;
                        if (len.ValueLength == -1 && dv.Name == sq.Name)
                        {
                            tagVL = data.Length;
                            tagVLT = getItemSequenceValueLength(stream, Endian.BigEndian);
                        }
                        else
                        {
                            tagVL = data.Length;
                            tagVLT = len.ValueLength;
                        }
                        tagT2 = tag_long_ex + 2;
                    }
                    break;
                case TransferSyntaxType.ImplicitVRLittleEndian:
                    {
                        data = new byte[4];
                        // In the DICOMGroupLength0002Tag group, 2 bytes are skipped and a 2-byte
                        // length is read; otherwise the 4 bytes after the tag are the length.
                        // Example: length 8 outside that group gives pos + 4 + 8, and inside it
                        // gives pos + 2 + 2 + 8.
                        if (tag.GroupNumber == maininfo.GroupNumber)
                        {
                            tagF4 = 2;
                            data = new byte[2];
                            stream.Seek(tagF4, System.IO.SeekOrigin.Current);
                        }
                        stream.Read(data, 0, data.Length);
                        DICOMValueLength len = new DICOMValueLength(data, Endian.LittleEndian);
                        // Implicit elements carry no VR, so any undefined length is resolved by
                        // the marker scan.
                        if (len.ValueLength == -1)
                        {
                            tagVL = data.Length;
                            tagVLT = getItemSequenceValueLength(stream, Endian.LittleEndian);
                        }
                        else
                        {
                            tagVL = data.Length;
                            tagVLT = len.ValueLength;
                        }
                    }
                    break;
            }

            // dv stays null for the implicit syntax, which is why that message reports None as the
            // VR.
            if (this.OnMessageEvent != null)
            {
                if (dv != null)
                {
                    this.OnMessageEvent("Seek \t[" + tag.ToString() + "] \tVR : " + dv.Name + "\t VL : " + tagVLT.ToString());
                }
                else
                {
                    this.OnMessageEvent("Seek \t[" + tag.ToString() + "] \tVR : None\t VL : " + tagVLT.ToString());
                }
            }
            i = pos + tagT2 + tagF4 + tagF2;
            k = tagVL;
            n = tagVLT;
            y = i + k + n;
            // All callers in this class pass this same stream, so this rewinds the stream they are
            // reading.
            this.stream.Seek(pos, System.IO.SeekOrigin.Begin);
            return y;
        }

        /// <summary>
        /// Measures forward from the current position to a fixed marker tag, scanning 2 bytes at a
        /// time. It returns the distance to the end of the marker's 4 tag bytes plus 4 more, or 0
        /// if the marker is not found. The position is restored. Example: a marker found at start +
        /// 20 gives 24 + 4 = 28.
        /// </summary>
        private long getItemSequenceValueLength(System.IO.Stream stream, Endian endian)
        {
            DICOMElementTag item, read;
            byte[] data;
            long position, next = 0;
            data = new byte[4];
            position = stream.Position;
            // The marker is built from fixed bytes read as big-endian and then given the requested
            // Endian, so it can be compared with tags decoded in that order.
            item = new DICOMElementTag(new byte[] { 255, 254, 224, 221 }, Endian.BigEndian);
            item.Endian = endian;
            for (long i = position; i < stream.Length; i+=2)
            {
                stream.Seek(i, System.IO.SeekOrigin.Begin);
                stream.Read(data, 0, data.Length);
                read = new DICOMElementTag(data, endian);
                if (read.Equals(item))
                {
                    next = stream.Position - position + 4;
                    break;
                }
            }
            stream.Seek(position, System.IO.SeekOrigin.Begin);
            return next;
        }

        /// <summary>
        /// (明示的VR 小さい値から始まる)形式のデータ要素を取得する(XMLコンバージョンテーブル)
        /// </summary>
        /// <param name="stream">入力ストリーム</param>
        /// <param name="tag">上位データ要素からパースされたタグ</param>
        /// <param name="conversion">下位データ要素のコンバージョンテーブル(XMLからコンバートしたインスタンスを格納)</param>
        /// <param name="element">拡張要素</param>
        private void readTargetDataElementExplicitVRLittleEndian(System.IO.Stream stream, DICOMElementTag tag, DICOMValueConversion conversion, out DICOMDataElement element)
        {
            element = null;
            int six = 0;
            byte[] vrdata, lendata;

            // Field sizes come from the VR the conversion expects, not from the bytes in the
            // stream. A reserved VR means 4 VR bytes (the VR plus 2 reserved bytes) and a 4-byte
            // length.
            if (conversion.Tag.ValueRepresentation.IsReserved)
            {
                vrdata = new byte[4];
                lendata = new byte[4];
            }
            else
            {
                vrdata = new byte[2];
                lendata = new byte[2];
            }

            // Each read is bounds-checked first. Running short returns null with the stream partly
            // advanced.
            if (stream.Position > (stream.Length - vrdata.Length))
            {
                return;
            }
            stream.Read(vrdata, 0, vrdata.Length);

            if (stream.Position > (stream.Length - lendata.Length))
            {
                return;
            }
            stream.Read(lendata, 0, lendata.Length);

            byte[] read;
            DICOMValueRepresentation vr = new DICOMValueRepresentation(vrdata);
            // An unrecognised VR returns null after 4 or 8 bytes have been consumed.
            if (vr.ValueType == null)
            {
                return;
            }
            DICOMValueField val;
            DICOMValueLength len = new DICOMValueLength(lendata, Endian.LittleEndian);

            // Conversions that implement IDICOMValueLength use their own fixed length whenever the
            // stored length is defined, ignoring the stored value. An undefined length is resolved
            // by the marker scan.
            if (conversion is IDICOMValueLength)
            {
                if (len.ValueLength != -1)
                {
                    six = ((IDICOMValueLength)conversion).ValueLength;
                }
                else
                {
                    six = (int)getItemSequenceValueLength(stream, Endian.LittleEndian);
                }
            }
            else
            {
                // Only the first 2 length bytes are used, decoded in BitConverter's machine byte
                // order. Values of 32768 or more come out negative and are rejected below.
                six = System.BitConverter.ToInt16(lendata, 0);
            }
            // Zero, negative and odd lengths all give null.
            if (six <= 0)
            {
                return;
            }
            if (six % 2 != 0)
            {
                return;
            }
            // For a fixed-length VR, the size must lie between MinLength and MaxLength times the
            // conversion's multiplicity. For example, min = max = 4 with multiplicity 2 allows
            // only 8. A multiplicity of -1 skips the check.
            if (vr.MinLength == vr.MaxLength)
            {
                // 値が固定長の場合
                if (conversion.Tag.ValueMultiplicity != -1)
                {
                    if ((vr.MinLength * conversion.Tag.ValueMultiplicity) > six || six > (vr.MaxLength * conversion.Tag.ValueMultiplicity))
                    {
                        return;
                    }
                }
            }
            else
            {
                // 値が可変長・未定義の場合
                if (conversion.Tag.ValueMultiplicity != -1)
                {
                    // For a variable-length VR, the size must be at least MinLength (not
                    // multiplied) and at most MaxLength times the multiplicity. MinLength 1,
                    // MaxLength 16 and multiplicity 2 allow even sizes from 2 to 32.
                    if (vr.MinLength > six || six > (vr.MaxLength * conversion.Tag.ValueMultiplicity))
                    {
                        return;
                    }
                }
            }

            // The value must fit in what remains of the stream.
            if (stream.Position > (stream.Length - six))
            {
                return;
            }
            read = new byte[six];
            stream.Read(read, 0, six);
            val = new DICOMValueField(read, Endian.LittleEndian);
            // This changes the registered conversion's tag, so its Endian records the syntax of
            // the last element read with it.
            conversion.Tag.Endian = Endian.LittleEndian;
            element = new DICOMDataElement(conversion, vr, len, val);
        }

        /// <summary>
        /// (明示的VR 大きい値から始まる)形式のデータ要素を取得する(XMLコンバージョンテーブル)
        /// </summary>
        /// <param name="stream">入力ストリーム</param>
        /// <param name="tag">上位データ要素からパースされたタグ</param>
        /// <param name="conversion">下位データ要素のコンバージョンテーブル(XMLからコンバートしたインスタンスを格納)</param>
        /// <param name="element">拡張要素</param>
        private void readTargetDataElementExplicitVRBigEndian(System.IO.Stream stream, DICOMElementTag tag, DICOMValueConversion conversion, out DICOMDataElement element)
        {
            element = null;
            int six = 0;
            byte[] vrdata, lendata;

            // Same layout rules and checks as the little-endian reader; only the decoding of the
            // length and the value differs.
            if (conversion.Tag.ValueRepresentation.IsReserved)
            {
                vrdata = new byte[4];
                lendata = new byte[4];
            }
            else
            {
                vrdata = new byte[2];
                lendata = new byte[2];
            }

            if (stream.Position > (stream.Length - vrdata.Length))
            {
                return;
            }
            stream.Read(vrdata, 0, vrdata.Length);

            if (stream.Position > (stream.Length - lendata.Length))
            {
                return;
            }
            stream.Read(lendata, 0, lendata.Length);

            byte[] read;
            DICOMValueRepresentation vr = new DICOMValueRepresentation(vrdata);
            if (vr.ValueType == null)
            {
                return;
            }
            DICOMValueField val;
            // The length object is decoded big-endian and stored in the element unchanged.
            DICOMValueLength len = new DICOMValueLength(lendata, Endian.BigEndian);

            if (conversion is IDICOMValueLength)
            {
                if (len.ValueLength != -1)
                {
                    six = ((IDICOMValueLength)conversion).ValueLength;
                }
                else
                {
                    six = (int)getItemSequenceValueLength(stream, Endian.BigEndian);
                }
            }
            else
            {
                // A clone has its Endian set to LittleEndian before ValueLength is taken, which
                // leaves len unchanged for the element.
                DICOMValueLength tempLen = (DICOMValueLength)len.Clone();
                tempLen.Endian = Endian.LittleEndian;
                six = tempLen.ValueLength;
            }
            if (six <= 0)
            {
                return;
            }
            if (six % 2 != 0)
            {
                return;
            }
            if (vr.MinLength == vr.MaxLength)
            {
                // 値が固定長の場合
                if (conversion.Tag.ValueMultiplicity != -1)
                {
                    if ((vr.MinLength * conversion.Tag.ValueMultiplicity) > six || six > (vr.MaxLength * conversion.Tag.ValueMultiplicity))
                    {
                        return;
                    }
                }
            }
            else
            {
                // 値が可変長・未定義の場合
                if (conversion.Tag.ValueMultiplicity != -1)
                {
                    if (vr.MinLength > six || six > (vr.MaxLength * conversion.Tag.ValueMultiplicity))
                    {
                        return;
                    }
                }
            }

            if (stream.Position > (stream.Length - six))
            {
                return;
            }
            read = new byte[six];
            stream.Read(read, 0, six);
            val = new DICOMValueField(read, Endian.BigEndian);
            // As in the little-endian reader, this changes the shared conversion's tag.
            conversion.Tag.Endian = Endian.BigEndian;
            element = new DICOMDataElement(conversion, vr, len, val);
        }

        /// <summary>
        /// 暗黙的VR LittleEndian
        /// </summary>
        private void readTargetDataElementImplicitVRLittleEndian(System.IO.Stream stream, DICOMElementTag tag, DICOMValueConversion conversion, out DICOMDataElement element)
        {
            element = null;
            int six = 0;
            byte[] lendata;

            // In the DICOMGroupLength0002Tag group, 2 bytes are skipped and a 2-byte length
            // follows. Elsewhere the length takes the 4 bytes right after the tag.
            if (new DICOMGroupLength0002Tag().GroupNumber == tag.GroupNumber)
            {
                stream.Seek(2, System.IO.SeekOrigin.Current);
                lendata = new byte[2];
            }
            else
            {
                lendata = new byte[4];
            }

            if (stream.Position > (stream.Length - lendata.Length))
            {
                return;
            }
            stream.Read(lendata, 0, lendata.Length);

            byte[] read;
            DICOMValueField val;
            DICOMValueLength len = new DICOMValueLength(lendata, Endian.LittleEndian);

            // Same rules for the length source as in the explicit readers, with the stored length
            // always taken whole through DICOMValueLength.
            if (conversion is IDICOMValueLength)
            {
                if (len.ValueLength != -1)
                {
                    six = ((IDICOMValueLength)conversion).ValueLength;
                }
                else
                {
                    six = (int)getItemSequenceValueLength(stream, Endian.LittleEndian);
                }
            }
            else
            {
                six = len.ValueLength;
            }
            if (six <= 0)
            {
                return;
            }
            if (six % 2 != 0)
            {
                return;
            }
            // No VR is stored in this encoding, so the size checks use the VR declared by the
            // conversion's tag.
            if (conversion.Tag.ValueRepresentation.MinLength == conversion.Tag.ValueRepresentation.MaxLength)
            {
                // 値が固定長の場合
                if (conversion.Tag.ValueMultiplicity != -1)
                {
                    if ((conversion.Tag.ValueRepresentation.MinLength * conversion.Tag.ValueMultiplicity) > six ||
                        six > (conversion.Tag.ValueRepresentation.MaxLength * conversion.Tag.ValueMultiplicity))
                    {
                        return;
                    }
                }
            }
            else
            {
                // 値が可変長・未定義の場合
                if (conversion.Tag.ValueMultiplicity != -1)
                {
                    if (conversion.Tag.ValueRepresentation.MinLength > six ||
                        six > (conversion.Tag.ValueRepresentation.MaxLength * conversion.Tag.ValueMultiplicity))
                    {
                        return;
                    }
                }
            }

            if (stream.Position > (stream.Length - six))
            {
                return;
            }
            read = new byte[six];
            stream.Read(read, 0, six);
            val = new DICOMValueField(read, Endian.LittleEndian);
            conversion.Tag.Endian = Endian.LittleEndian;
            // The element is built without a VR object.
            element = new DICOMDataElement(conversion, len, val);
        }

        /// <summary>
        /// 拡張データ要素の転送構文を取得する
        /// </summary>
        /// <param name="stream">入力ストリーム</param>
        private TransferSyntaxType getDICOMDataElementType(System.IO.Stream stream)
        {
            long position;
            TransferSyntaxType type = TransferSyntaxType.UnKnown;
            DICOMValueConversion conversion = new DICOMTransferSyntaxConversion();
            DICOMElementTag defineTag;
            bool check;
            DICOMElementTag patientName = new DICOMPatientNameTag();
            check = false;

            // 現在のシーク位置を保存
            position = stream.Position;
            type = TransferSyntaxType.UnKnown;
            // Scans from the current position in 2-byte steps for the transfer syntax tag and
            // stops at the patient name tag. Only a transfer syntax element met before that tag
            // counts.
            for (long i = stream.Position; i < stream.Length; i+=2)
            {
                byte[] elmdata = new byte[4];
                stream.Seek(i, System.IO.SeekOrigin.Begin);
                stream.Read(elmdata, 0, elmdata.Length);
                defineTag = new DICOMElementTag(elmdata);
                if (defineTag.Equals(conversion.Tag))
                {
                    // 転送構文が見つかった
                    int ix = 0;
                    byte[] vrdata = new byte[4];
                    stream.Read(vrdata, 0, vrdata.Length);

                    byte[] temp;
                    byte[] vr2data = new byte[2] { vrdata[0], vrdata[1] };

                    DICOMDataElement element;
                    DICOMValueRepresentation vr = new DICOMValueRepresentation(vr2data);
                    // If the 2 bytes after the tag are not a known VR, all 4 bytes are the length
                    // (implicit). Otherwise the last 2 bytes are the length (explicit).
                    if (vr.ValueType == null)
                    {
                        // 暗黙的VR(VRが定義されていない場合)
                        temp = vrdata;
                    }
                    else
                    {
                        // 明示的VR
                        byte[] vrlendata = new byte[2] { vrdata[2], vrdata[3] };
                        temp = vrlendata;
                    }

                    // BitConverter reads the length in the machine's byte order.
                    if (temp.Length == 2)
                    {
                        ix = System.BitConverter.ToInt16(temp, 0);
                    }
                    else if (temp.Length == 4)
                    {
                        ix = System.BitConverter.ToInt32(temp, 0);
                    }

                    DICOMValueLength len = new DICOMValueLength(temp, defineTag.Endian);

                    // 拡張要素は64Byteまで
                    if (0 < ix && ix <= 64)
                    {
                        // Reached only for lengths from 1 to 64. Any other length skips this tag
                        // and the scan continues.
                        byte[] read;

                        read = new byte[ix];
                        stream.Read(read, 0, ix);
                        // 偶数でない場合は、拡張データ要素ではない
                        if (ix % 2 != 0)
                        {
                            // An odd length returns UnKnown at once, after the value bytes have
                            // already been read.
                            return type;
                        }
                        DICOMValueField val = new DICOMValueField(read, defineTag.Endian);
                        element = new DICOMDataElement(conversion, vr, len, val);
                        // The conversion's value is cast straight to the enum, so it may name a
                        // syntax that Read does not accept.
                        type = (TransferSyntaxType)element.Value;
                        check = true;
                    }
                }
                else if (defineTag.Equals(patientName))
                {
                    // The patient name tag came first, so the scan stops with UnKnown and Read
                    // falls back to judgeTransferSyntax.
                    break;
                }
                if (check)
                {
                    break;
                }
            }

            // 先頭のシーク位置に戻す
            stream.Seek(position, System.IO.SeekOrigin.Begin);

            return type;
        }
        #endregion


        #region 拡張要素追加削除
        /// <summary>
        /// 追加拡張要素を追加する
        /// </summary>
        /// <param name="tag">追加したい拡張要素情報</param>
        /// <returns>指定された値が含まれるインデックス</returns>
        public int Add(DICOMValueConversion tag)
        {
            // 重複したものは追加しない
            for (int ix = 0; ix < this.elementTagList.Count; ix++)
            {
                // Duplicates are judged by Equals on the conversion objects. A duplicate returns
                // -1, and none of its dependencies are added.
                if (tag.Equals(this.elementTagList[ix]))
                {
                    return -1;
                }
            }
            if (tag is DICOMDependValueConversion)
            {
                // Dependencies are added first, recursively, so they come before the dependent
                // conversion. Any that are already present are skipped without error.
                System.Collections.ArrayList list = ((DICOMDependValueConversion)tag).DependConversionList;
                for (int ix = 0; ix < list.Count; ix++)
                {
                    Add((DICOMValueConversion)list[ix]);
                }
            }

            // Returns the index in elementTagList. The sorting in Read can later change that
            // index.
            return this.elementTagList.Add(tag);
        }

        /// <summary>
        /// 拡張コンバージョンタグをクリアする
        /// </summary>
        public void Clear()
        {
            // Only the registrations are cleared. Elements from the last Read stay available until
            // Initialize or the next Read.
            this.elementTagList.Clear();
        }
        #endregion


        /// <summary>
        /// DICOMStreamを初期化します。
        /// </summary>
        public void Initialize()
        {
            // Registrations are kept, so Read can be called again with the same conversions.
            this.elementList.Clear();
            this.transferSyntax = TransferSyntaxType.UnKnown;
        }

        #endregion
        #region パブリックプロパティ

        /// <summary>
        /// 拡張するデータ要素数
        /// </summary>
        public int Count
        {
            get
            {
                // Counts registered conversions, including dependencies added by Add, not the
                // elements read.
                return this.elementTagList.Count;
            }
        }

        /// <summary>
        /// 拡張したデータ要素
        /// </summary>
        public DICOMDataElement[] DataElements
        {
            get
            {
                // Each call builds a new array, but the element objects are shared with the
                // internal list.
                return (DICOMDataElement[])this.elementList.ToArray(typeof(DICOMDataElement));
            }
        }
        /// <summary>
        /// 解析した拡張要素の転送構文
        /// </summary>
        public TransferSyntaxType TransferSyntax
        {
            get
            {
                // Set by Read once a type is determined, even when Read then refuses that type and
                // returns false. It is UnKnown before any Read and after Initialize.
                return this.transferSyntax;
            }
        }

        #endregion
    }
    #endregion
}
