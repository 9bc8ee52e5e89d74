CREATE TABLE AvtorizPartner (Jezik varchar, TelbeViaSubjekt varchar, SerialNo varchar);
